/*
 * Collects gain messages in a list until a caller drains it, either joined into one string or as a
 * copied list; both drains empty the list. It also spawns timed popup boxes under its own
 * transform. CheckChild tells whether any such box is still alive.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 收益消息的栈和弹出的消息框；它的transform下放消息框和答辩画布
/// </summary>
public class MessageManager : MonoBehaviour
{
    public static MessageManager Instance;

    //带MessageBox组件、子物体里有Text的消息框
    public GameObject MessageBoxPrefab;

    //消息框显示的时间
    public float MessageShowTime = 1.5f;

    private List<string> messageStack = new List<string>();

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    public void PushMessageInStack(string message)
    {
        messageStack.Add(message);
    }

    //取出所有消息，用"，"连起来，没有时为空字符串
    public string GetStackMessageStr()
    {
        // Example: "智力+1" and "魅力+2" become "智力+1，魅力+2".
        string str = string.Join("，", messageStack);
        messageStack.Clear();
        return str;
    }

    public List<string> GetStackMessageStrOneByOne()
    {
        // Copies before clearing, so the returned list keeps the messages.
        List<string> list = new List<string>(messageStack);
        messageStack.Clear();
        return list;
    }

    //立刻弹出一个消息框，过一会儿自己消失
    public void ShowMessageImmediate(string message, MessageColor color)
    {
        GameObject go = Instantiate(MessageBoxPrefab, transform);
        Text text = go.GetComponentInChildren<Text>();
        text.text = message;
        switch (color)
        {
            case MessageColor.White: text.color = Color.white; break;
            case MessageColor.Red: text.color = Color.red; break;
            // Full green with full alpha.
            case MessageColor.Green: text.color = new Color(0f, 1f, 0f, 1f); break;
        }
        // Destroy is delayed, so CheckChild stays true for MessageShowTime seconds.
        Destroy(go, MessageShowTime);
    }

    //是否有消息框正在显示（答辩画布不算）
    public bool CheckChild()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).GetComponent<MessageBox>() != null)
            {
                return true;
            }
        }
        return false;
    }
}
