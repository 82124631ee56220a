/*
 * Debug helper that sets up the CitizenAnimator with the chosen citizen type's data, then forwards
 * any change to the playanimation field to the animator each frame.
 */
using UnityEngine;

public class CitizenAnimationTester : MonoBehaviour
{
    public CitizenDatabase.CitizenType type;
    public CitizenAnimator.playAnimation playanimation;

    private CitizenAnimator.playAnimation lastFrameAnimation;

    private void Start()
    {
        GetComponent<CitizenAnimator>().SetupAnimation(GameController.instance.citizenDatabase.GetCitizen(type));
        lastFrameAnimation = playanimation;
    }

    private void Update()
    {
        // Only changes are forwarded, so the animator is not reassigned every frame.
        if(lastFrameAnimation != playanimation)
        {
            GetComponentInChildren<CitizenAnimator>().playanimation = playanimation;
            lastFrameAnimation = playanimation;
        }
    }
}
