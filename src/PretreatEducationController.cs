/*
 * On destroy, tears down the EducationNode singleton if one exists.
 */
using UnityEngine;

public class PretreatEducationController : MonoBehaviour
{
    void OnDestroy()
    {
        if (EducationUI.EducationNode.Instance != null)
            EducationUI.EducationNode.Instance.OnDestroy();
    }
}
