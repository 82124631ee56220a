/*
 * Serializable scene object data that adds the monster type to the base fields, filled from
 * another instance or from a live monster.
 */
using UnityEngine;

[System.Serializable]
public class MonsterSceneObjectBackend : SceneObjectBackend
{
    public MonsterDatabase.MonsterType monsterType;

    public MonsterSceneObjectBackend()
    {
    }
    
    public MonsterSceneObjectBackend(MonsterSceneObjectBackend monsterSceneObjectBackend) : base (monsterSceneObjectBackend)
    {
        monsterType = monsterSceneObjectBackend.monsterType;
    }
    
    public MonsterSceneObjectBackend(Monster monster) : base (monster)
    {
        monsterType = monster.monsterType;
    }
}
