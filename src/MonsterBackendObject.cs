/*
 * Serializable save record for one monster: the base record's position and identifier plus its
 * monster type.
 */
using UnityEngine;

[System.Serializable]
public class MonsterBackendObject : ControllerBackendObject
{
    public MonsterDatabase.MonsterType monsterType;

    public MonsterBackendObject() : base()
    {
    }

    #region Constructors
    /// <summary>
    /// Leaves the identifier at 0.
    /// </summary>
    public MonsterBackendObject(MonsterDatabase.MonsterType monsterType, float xPosition, float yPosition) : this(monsterType, xPosition, yPosition, 0)
    {
    }
    public MonsterBackendObject(MonsterDatabase.MonsterType monsterType, float xPosition, float yPosition, int identifier) : base(xPosition, yPosition, identifier)
    {
        this.monsterType = monsterType;
    }
    public MonsterBackendObject(MonsterBackendObject mbo) : base(mbo)
    {
        this.monsterType = mbo.monsterType;
    }
    /// <summary>
    /// Captures a live monster from its scenePosition, identifier and type.
    /// </summary>
    public MonsterBackendObject(Monster monster) : base(monster.scenePosition.x, monster.scenePosition.y, monster.identifier)
    {
        this.monsterType = monster.monsterType;
    }
    #endregion
}
