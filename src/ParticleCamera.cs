/*
 * Lazily provides one ParticleCamera, taking the one already in the scene or else spawning it from
 * the Resources prefab. It spawns firework prefabs with a horizontal force, either at a given
 * world position or at the bottom centre of this camera's view.
 */
using UnityEngine;

public class ParticleCamera : MonoBehaviour {

    protected static ParticleCamera _instance;

    public static ParticleCamera instance
    {
        get{
            if(_instance == null)
            {
                _instance = FindObjectOfType(typeof(ParticleCamera)) as ParticleCamera;
                if(_instance == null)
                {
                    _instance = Instantiate(Resources.Load("Objects/ParticleCamera",typeof(ParticleCamera))) as ParticleCamera;
                    _instance.Init();
                }
            }
            return _instance;
        }
    }

    public GameObject fireworkPrefab;

    protected void Init()
    {

    }

    public void FireFirework(float force)
    {
        // (0.5, 0) in normalized screen space is the middle of the bottom edge.
        FireFirework(HelperFunctions.NormalizedScreenPointToWorldPosition(new Vector2(0.50f,0),-1,camera),force);
    }

    public void FireFirework(Vector3 position, float force)
    {
        GameObject go = Instantiate(fireworkPrefab,position,Quaternion.identity) as GameObject;
        go.GetComponent<Firework>().SetXForce(force);
    }
}
