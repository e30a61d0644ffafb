using System.Xml;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 手机：联系人、聊天、地图、邮箱、快爆和淘宝
/// </summary>
public class PhonePanel : MonoBehaviour
{
    // 手机上的各个页面
    public GameObject ContactsPage;
    public GameObject ChatPage;
    public GameObject MapPage;
    public GameObject MailBoxPage;
    public GameObject KuaibaoPage;

    public ChattingDirector chattingDirector;

    // 联系人按钮预设体，生成在ContactContent下
    public GameObject ContactButtonPrefab;
    public Transform ContactContent;

    // 地点按钮预设体，生成在PlaceContent下
    public GameObject PlaceButtonPrefab;
    public Transform PlaceContent;

    // 邮件按钮预设体，生成在MailContent下，MailText显示邮件内容
    public GameObject MailButtonPrefab;
    public Transform MailContent;
    public Text MailText;
    // 邮箱按钮上的字，有未读邮件时标出（未读）
    public Text MailBoxButtonText;

    // 淘宝界面关闭时会销毁自己，所以每次从预设体生成
    public TaoBaoPanel TaoBaoPanelPrefab;

    public void OpenPhonePanel()
    {
        gameObject.SetActive(true);
        OpenContacts();
    }

    public void ClosePhonePanel()
    {
        gameObject.SetActive(false);
    }

    void ShowPage(GameObject page)
    {
        // 离开聊天页面时清空聊天内容
        if (ChatPage.activeSelf && page != ChatPage)
        {
            chattingDirector.Clear();
        }
        ContactsPage.SetActive(page == ContactsPage);
        ChatPage.SetActive(page == ChatPage);
        MapPage.SetActive(page == MapPage);
        MailBoxPage.SetActive(page == MailBoxPage);
        KuaibaoPage.SetActive(page == KuaibaoPage);
        ShowUnreadMail();
    }

    void ShowUnreadMail()
    {
        MailBoxButtonText.text = "邮箱" + (InteractiveManager.Instance.CheckUnreadMail() ? "（未读）" : "");
    }

    void ClearContent(Transform content)
    {
        for (int i = content.childCount - 1; i >= 0; i--)
        {
            Destroy(content.GetChild(i).gameObject);
        }
    }

    public void OpenContacts()
    {
        ShowPage(ContactsPage);
        ClearContent(ContactContent);
        foreach (Character character in InteractiveManager.Instance.MailList)
        {
            // 今天这个人的消息，未读的优先
            WeChatMessage message = null;
            foreach (WeChatMessage wc in InteractiveManager.Instance.MessagesToday)
            {
                if (((XmlElement)wc.ChattingXmlText).GetAttribute("CharacterName") == character.GetCharacterName && (message == null || message.ChatMessageIsCheck))
                {
                    message = wc;
                }
            }
            GameObject go = Instantiate(ContactButtonPrefab, ContactContent);
            // 按钮以名字命名，便于找到
            go.name = character.GetCharacterName;
            go.GetComponentInChildren<Text>().text = character.GetCharacterName + (message != null && !message.ChatMessageIsCheck ? "（未读）" : "");
            go.GetComponent<Button>().interactable = message != null;
            go.GetComponent<Button>().onClick.AddListener(() => OpenChat(message));
        }
    }

    void OpenChat(WeChatMessage message)
    {
        ShowPage(ChatPage);
        if (message.ChatMessageIsCheck)
        {
            chattingDirector.ShowAllChattingContent(message);
        }
        else
        {
            message.ChatMessageIsCheck = true;
            // 聊完之前不能返回，TalkEnd时重新打开
            chattingDirector.SetReturnButtonActive(false);
            chattingDirector.ChattingBeggin(message);
        }
    }

    public void OpenMap()
    {
        gameObject.SetActive(true);
        ShowPage(MapPage);
        ClearContent(PlaceContent);
        foreach (GameScenes place in PlaceManager.Instance.PlaceList)
        {
            string placeName = place.PlaceName;
            GameObject go = Instantiate(PlaceButtonPrefab, PlaceContent);
            go.name = placeName;
            go.GetComponentInChildren<Text>().text = placeName;
            go.GetComponent<Button>().onClick.AddListener(() =>
            {
                PlaceManager.Instance.GoToPlace(placeName);
                // 通过InteractiveManager关闭，才能清除它的UI操作标记
                InteractiveManager.Instance.ClosePhoePanel();
            });
        }
    }

    public void OpenMailBox()
    {
        ShowPage(MailBoxPage);
        ClearContent(MailContent);
        MailText.text = "";
        foreach (EmailInBox eb in InteractiveManager.Instance.MyEmailList)
        {
            GameObject go = Instantiate(MailButtonPrefab, MailContent);
            go.name = eb.email.title;
            go.GetComponentInChildren<Text>().text = eb.email.title;
            go.GetComponent<Button>().onClick.AddListener(() =>
            {
                MailText.text = eb.email.sender + "：" + eb.email.content;
                eb.EmailIsCheck = true;
                ShowUnreadMail();
            });
        }
    }

    public void OpenKuaibao()
    {
        ShowPage(KuaibaoPage);
    }

    public void OpenTaoBao()
    {
        Instantiate(TaoBaoPanelPrefab, transform);
    }
}
