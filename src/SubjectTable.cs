/*
 * Shows the total grade point from CaculateTotalGradePoint each time the object is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class SubjectTable : MonoBehaviour
{
    public Text TotalGradePoint = null;
    private void OnEnable()
    {
        TotalGradePoint.text = "各学期总绩点" + SubjectManager.Instance.CaculateTotalGradePoint().ToString();
    }
}
