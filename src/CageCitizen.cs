/*
 * Copies a citizen's body-part sprites from its CitizenData onto the six sprite renderers of a
 * caged figure.
 */
using UnityEngine;

public class CageCitizen : MonoBehaviour
{
    public SpriteRenderer legLeft;
    public SpriteRenderer legRight;
    public SpriteRenderer armLeft;
    public SpriteRenderer armRight;
    public SpriteRenderer head;
    public SpriteRenderer body;

    public void SetupCageCitizen(CitizenData citizenData)
    {
        body.sprite = citizenData.body;
        legLeft.sprite = citizenData.legLeft;
        legRight.sprite = citizenData.legRight;
        armLeft.sprite = citizenData.armLeft;
        armRight.sprite = citizenData.armRight;
        // The head takes headSad rather than another head sprite, so the caged figure always shows
        // the sad face.
        head.sprite = citizenData.headSad;
    }
}
