/*
 * Reports its section's ID to LevelSectionManager whenever a live egg enters its trigger; the
 * section is the LevelSection on its transform's grandparent, found at Start.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider2D))]
public class LevelSectionStartPoint : MonoBehaviour
{
    public LevelSection attachedToSection;

    private void Start()
    {
        attachedToSection = transform.parent.parent.GetComponent<LevelSection>();
    }

    private void OnTriggerEnter2D(Collider2D __c)
    {
        if (__c.CompareTag("EGG") && !__c.GetComponent<Egg>().isDead)
        {
            LevelSectionManager.Instance.OnNewSection(attachedToSection.sectionID);
        }
    }
}
