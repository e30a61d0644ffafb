using UnityEngine;

public class MyBed : InterableObject
{
    private MyBedPanel myBedPanel;

    // Start is called before the first frame update
    public override void Start()
    {
        // Read in Start, because InteractiveManager.Instance is assigned in its Awake.
        myBedPanel = InteractiveManager.Instance.Mbp;
    }

    public void OpenMyTable()
    {
        myBedPanel.Open();
    }
}
