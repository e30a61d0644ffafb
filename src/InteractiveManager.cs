/*
 * Acts as the scene's central singleton. Update turns mouse clicks into walking and object
 * interactions, and the panel open/close methods set or clear two flags, IsUIOperating and
 * IsMyTableOpen, that decide whether those clicks are handled. It runs the black-cover end-of-day
 * and new-year sequences, which either advance Timer by a day or hand off to the exam or
 * thesis-defense panels. It also holds the day's mail and WeChat lists, one message command per
 * contact built from the WeChatDialogueSetting XML, the shop's Commodity list, and the ranked-game
 * and library stats. New games start through 初始化, saved games through LoadGame, and SaveDate
 * writes contacts, commodities and win data to a binary file.
 */
using System;
using System.Xml;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using MyTool;

public class InteractiveManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance's Awake; a later instance leaves it unchanged.
    /// </summary>
    public static InteractiveManager Instance;


    public PhonePanel phonePanel;

    public StudentCard StudentCardPanel;

    public GameObject MyTablePanel;

    public GameObject MyBookPanel;

    public GameObject ExamPanel;

    public GameObject ThesisPanel;
    
    public GameObject ThesisDefensePanel;

    public GameObject settingPanel;

    public MyBedPanel Mbp;

    public GameObject AdsPanel;

    private float screenWidth;

    /// <summary>
    /// Percentage; the increase methods cap it at EveryRankDeltaWinpoint, so it stays at or below
    /// 100 unless assigned directly.
    /// </summary>
    [HideInInspector]
    public int WinRate;  //排位胜率
    /// <summary>
    /// The value 100 has several uses: the unit for rank thresholds, the cap for WinRate and
    /// FindGoodBookRate, and the largest gain WinPiontGain accepts without logging an error.
    /// </summary>
    [HideInInspector]
    public const int EveryRankDeltaWinpoint = 100;//每个大段位段位相差的胜点数，它启！//注意这也是点击按钮时胜率的提升值

    /// <summary>
    /// Recomputed from WinPoint by DeterminLolRank; that method only produces the numeric values 1
    /// through 7.
    /// </summary>
    [HideInInspector]
    public LOLRank lolRank;
    [HideInInspector]
    public int WinPoint;       //胜点

    /// <summary>
    /// Capped at EveryRankDeltaWinpoint by both increase methods; SetFindGoodBookRate assigns it
    /// without a cap.
    /// </summary>
    [HideInInspector]
    public int FindGoodBookRate;  //找到好书的概率


    [HideInInspector]
    public ReadingTitle readingTitle;

    /// <summary>
    /// Set by CaculatePercent as the borrow total over 75, rounded to three decimals and held at or
    /// below 0.999.
    /// </summary>
    [HideInInspector]
    public float Percent = 0;  //读书成就称号达成度

    /// <summary>
    /// Must be assigned, normally through SetAllLibraryData, before ReadABook or CaculateAchivement
    /// run, because both dereference it.
    /// </summary>
    [HideInInspector]
    public BorrowHistory borrowHistory;


    /// <summary>
    /// Starts true, so clicks in the world are ignored until CloseMyTablePanel succeeds for the
    /// first time.
    /// </summary>
    private bool IsMyTableOpen = true;

    public List<EmailInBox> MyEmailList = new List<EmailInBox>(); // 邮箱内邮件

    public List<WeChatMessage> MessagesToday = new List<WeChatMessage>();  // 今日的微信聊天

    /// <summary>
    /// This class only saves this list in SaveDate and restores it in LoadGame.
    /// </summary>
    public List<string> ReceivedMessagesFirstSentence = new List<string>();


    /// <summary>
    /// Reordered by initials after each MailListAdd.
    /// </summary>
    public List<Character> MailList = new List<Character>();  // 邮箱联系人列表

    /// <summary>
    /// Holds one command per contact. WeChatMessageDayPass steps every entry, and
    /// GetComfessionMessage searches the list by character.
    /// </summary>
    public List<CharacterWeChatMessageCommand> CharacterWeChatMessageCommandList = new List<CharacterWeChatMessageCommand>(); //联系人信息指令集

    public List<Commodity> CommodityList = new List<Commodity>(); //商城商品信息

    /// <summary>
    /// Filled by SetLOLRank_WinPointList with ascending minimum win points, one per rank step.
    /// </summary>
    [HideInInspector]
    public List<int> LolRank_WinPointList = new List<int>(); //每个大段位等级的最小胜点值


    //结束这一天触发的一系列方法
    private  bool IsUIOperating = false;
    /// <summary>
    /// Instantiated under UICanvas for every end-day and new-year cover; the prefab needs
    /// BlackCover and UIAnimation components.
    /// </summary>
    public GameObject EndDayCoverPrefabs;
    public Transform UICanvas;

    /// <summary>
    /// Handshake with WaitForClick: the coroutine raises this flag, and Update sets waitForClick on
    /// the next mouse press.
    /// </summary>
    private bool ClickerContinueIsReady;
    bool waitForClick;
    /// <summary>
    /// Click cooldown in seconds. An NPC click sets it to 1.0, and further interactions wait until
    /// it falls below 0.5.
    /// </summary>
    float timeLimit;
    
    MamaWeChatMessageCommand mama;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }   
    }

    // Update is called once per frame
    void Update()   
    {
        //前一个是否是UI操作打开着
        if (!IsUIOperating && !IsMyTableOpen && !EventSystem.current.IsPointerOverGameObject() && !MessageManager.Instance.CheckChild())
        {
            // Every accepted press walks the player toward the click's world x before any collider
            // is checked, so a click on an object both starts a walk and may stop it.
            if (Input.GetMouseButtonDown(0))  //使用Input方法
            {
                Player.Instance.WalkTo(Camera.main.ScreenToWorldPoint(Input.mousePosition).x);



                // With timeLimit at 1.0 after an NPC click, this stays false for about 0.5 s of
                // frames while Update subtracts deltaTime.
                if (RayCaster.CheckKickCollider() != null && timeLimit < 0.5f)
                {
                    if (RayCaster.CheckAllCollider().Count != 0)
                    {
                        // Each hit is tested independently against all three component types, so
                        // one object carrying several of them triggers each matching action.
                        foreach (Transform hit in RayCaster.CheckAllCollider())
                        {
                            if (hit.GetComponent<NpcLabel>() != null && hit.GetComponent<NpcLabel>().GetIsActive)
                            {
                                Player.Instance.Stop();

                                hit.GetComponent<NpcLabel>().IsClick();
                                // Only NPC clicks start the cooldown; table and bed clicks do not.
                                timeLimit = 1.0f;
                            }

                            if (hit.GetComponent<MyTable>() != null && hit.GetComponent<MyTable>().GetIsActive)
                            {
                                Player.Instance.Stop();
                                hit.GetComponent<MyTable>().OpenMyTable();

                            }

                            if (hit.GetComponent<MyBed>() != null && hit.GetComponent<MyBed>().GetIsActive)
                            {
                                Player.Instance.Stop();
                                // MyBed.OpenMyTable calls the bed panel's Open directly, so the
                                // selection and unread checks in OpenMyBedPanel are not run on
                                // this path and IsUIOperating is left unchanged.
                                hit.GetComponent<MyBed>().OpenMyTable();

                            }
                        }
                    }



                }
            }
            

        }
       
        // Runs regardless of the UI flags above, so the press that releases WaitForClick is
        // detected even while a panel or cover is up.
        if (ClickerContinueIsReady && Input.GetMouseButtonDown(0))
        {

            waitForClick = true;
        }
       
        // Decrements only while at or above zero, so the value settles just below zero and stops
        // changing until the next NPC click.
        if (timeLimit >= 0)
        {
            timeLimit -= Time.deltaTime;
        }
        


    }
    /// <summary>
    /// Start needs Timer.Instance and GameManager.Instance already set. Mail and the day's chats
    /// are cleared on the early day-pass event, and contact commands are stepped both after a day
    /// passes and when a school year begins.
    /// </summary>
    private void Start()
    {
        screenWidth = Screen.width;
        Timer.Instance.AfterDayPassEarlyEvent += ClearMyEmailBox;  //dayPass激活时它也要检查一下邮箱
        Timer.Instance.AfterDayPassEarlyEvent += ClearTodayMessages;
        Timer.Instance.AfterDayPassEvent += WeChatMessageDayPass;
        GameManager.Instance.SchoolYearBegginEvent += WeChatMessageDayPass;
    }

    /// <summary>
    /// Runs inside the DoEndDay and DoNewYearBeggin coroutines and ends on the first mouse press
    /// seen after it starts.
    /// </summary>
    public IEnumerator WaitForClick()
    {
        ClickerContinueIsReady=true;

       
        
        // Polls once per frame; Update sets waitForClick from Input.
        while (waitForClick==false)
        {
        
            yield return null;
        }
       

        // Clears both flags so later presses do not release the next wait early.
        waitForClick=false;
        ClickerContinueIsReady=false;

    }

    // Its calling to open ThesisPanel.
    public void OpenThesisPanel()
    {
        // A true MyComputerPanel.IsSelectCourSystemActive means a selection is still pending; the
        // panel is refused and the character says a line instead.
        SoundManager.Instance.PlayGameClickSound();
        //先检查论文是否选完了
        if (MyComputerPanel.IsSelectCourSystemActive)
        {
            DialogueManager.Instance.SayMyWord("论文还没选呢，先选论文吧。");
        }
        else
        {
            ThesisPanel.SetActive(true);
        }
    }

    // Its calling to close ThesisPanel.
    public void CloseThesisPanel()
    {
        SoundManager.Instance.PlayGameClickSound();
        ThesisPanel.SetActive(false);
    }

    //有一些和UI交互的指令
    public void OpenMap()
    {
        // Stops the player first so the walk started by the click does not continue under the map.
        Player.Instance.Stop();
        SoundManager.Instance.PlayGameClickSound();
        phonePanel.OpenMap();
            IsUIOperating = true;
    }


    public void OpenWeChat()
    {
        SoundManager.Instance.PlayGameClickSound();
        phonePanel.OpenPhonePanel();
        IsUIOperating = true;
    }

    /// <summary>
    /// Unlike the other openers, this one plays no click sound.
    /// </summary>
    public void OpenStudentCardPanel()
    {
        StudentCardPanel.ShowIn();
        IsUIOperating = true;
    }

    public void OpenSettingPanel()
    {
        Player.Instance.Stop();
        SoundManager.Instance.PlayGameClickSound();
        // The flag is set before the scale-in, so clicks during the animation already stop moving
        // the player.
        IsUIOperating = true;
        settingPanel.GetComponent<SettingPanel>().SetSettingPanel();
        StartCoroutine(settingPanel.GetComponent<UIAnimation>().ScaleIn(0.2f));
    }
    public void CloseSettingPanel()
    {
        SoundManager.Instance.PlayGameClickSound();
        IsUIOperating = false;
        StartCoroutine(settingPanel.GetComponent<UIAnimation>().ScaleOut(0.2f));

    }

    public void CloseStudentCardPanel()
    {
       StudentCardPanel.ShowOut();
        IsUIOperating = false;
    }

    public void ClosePhoePanel()
    {
        SoundManager.Instance.PlayGameClickSound();
        phonePanel.ClosePhonePanel();
        IsUIOperating = false;
    }

    /// <summary>
    /// Sets only IsMyTableOpen; Update's gate already treats an open table as blocking.
    /// </summary>
    public void OpenMyTablePanel()
    {
        SoundManager.Instance.PlayGameClickSound();
        MyTablePanel.gameObject.SetActive(true);
        IsMyTableOpen = true;
    }

    /// <summary>
    /// Checks run in order: pending selection, then unread WeChat messages, then the close itself.
    /// Only the last branch clears the flags.
    /// </summary>
    public void CloseMyTablePanel()
    {
        SoundManager.Instance.PlayGameClickSound();
        //首先检查这些事情是否做完了
        if (MyComputerPanel.IsSelectCourSystemActive)
        {
            //电脑上选课任务还没完成
            DialogueManager.Instance.SayMyWord("先用电脑选好课再做这个。");
        }
        else if (CheckUnreadMessage())
        {
            //还有未读消息
            DialogueManager.Instance.SayMyWord("还有未读的消息呢，先一一回复了再做这个。");

        }
        else
        {
            //传送回到寝室床上
            PlaceManager.Instance.LeaveTableBackToDormitory();
            //返回
            MyTablePanel.gameObject.SetActive(false);
            // Clearing both flags here is what re-enables click-to-walk after an end-day or
            // new-year sequence opened the table.
            IsMyTableOpen = false;
            IsUIOperating = false;
        }
    }

    /// <summary>
    /// The pending-selection check blocks studying; the panel is activated before its 0.3 s
    /// scale-in starts.
    /// </summary>
    public void OpenMyBookPanel()
    {
        SoundManager.Instance.PlayGameClickSound();
        if (MyComputerPanel.IsSelectCourSystemActive)
        {
            //电脑上选课任务还没完成
            DialogueManager.Instance.SayMyWord("课还没选好呢，怎么学习啊。");
        }
        else
        {
            MyBookPanel.gameObject.SetActive(true);
            StartCoroutine(MyBookPanel.GetComponent<UIAnimation>().ScaleIn(0.3f));
        }
      
    }

    public void CloseMyBookPanel()
    {
        SoundManager.Instance.PlayGameClickSound();
        StartCoroutine(MyBookPanel.GetComponent<UIAnimation>().ScaleOut(0.3f));
    }

    /// <summary>
    /// Uses the same two gates as CloseMyTablePanel before showing the bed panel.
    /// </summary>
    public void OpenMyBedPanel()
    {
        Player.Instance.Stop();
        SoundManager.Instance.PlayGameClickSound();


        //首先检查这些事情是否做完了
        if (MyComputerPanel.IsSelectCourSystemActive)
        {
            //电脑上选课任务还没完成
            DialogueManager.Instance.SayMyWord("先用电脑选好课再做这个。");
        }
        else if (CheckUnreadMessage())
        {
            //还有未读消息
            DialogueManager.Instance.SayMyWord("还有未读的消息呢，先一一回复了再做这个。");

        }
        else { 
            Mbp.gameObject.SetActive(true);
            IsUIOperating = true; 
        }

    }

    /// <summary>
    /// The ad box is configured with its type before the scale-in so the first frame shows the
    /// right content.
    /// </summary>
    public void OpenAdsPanel(AdsBoxType adsBoxType)
    {
        SoundManager.Instance.PlayGameClickSound();
        IsUIOperating = true;
        AdsPanel.gameObject.SetActive(true);
        AdsPanel.GetComponentInChildren<AdsBox>().SetAdsBox(adsBoxType);
        StartCoroutine(AdsPanel.GetComponent<UIAnimation>().ScaleIn(0.2f));
    }

    /// <summary>
    /// Same as OpenAdsPanel, with the type fixed to AdsBoxType.行动力 and the player stopped first.
    /// </summary>
    public void OpenActionAdsPanel()
    {
        Player.Instance.Stop();
        SoundManager.Instance.PlayGameClickSound();
        IsUIOperating = true;
        AdsPanel.gameObject.SetActive(true);
        AdsPanel.GetComponentInChildren<AdsBox>().SetAdsBox(AdsBoxType.行动力);
        StartCoroutine(AdsPanel.GetComponent<UIAnimation>().ScaleIn(0.2f));

    }

    public void CloseAdsPanel()
    {
        SoundManager.Instance.PlayGameClickSound();
        IsUIOperating = false;
        StartCoroutine(AdsPanel.GetComponent<UIAnimation>().ScaleOut(0.2f));
    }


    /// <summary>
    /// Clears IsUIOperating right after Mbp.Close; it does not touch IsMyTableOpen.
    /// </summary>
    public void CloseMyBedPanel()
    {
        Mbp.Close();
        IsUIOperating = false;
    }

    /// <summary>
    /// Sets IsUIOperating before the coroutine, so the press that advances the cover is not also
    /// taken as a walk command.
    /// </summary>
    public void EndDay()
    {
        IsUIOperating = true;
        StartCoroutine(DoEndDay());
    }

    // Its calling to open ExamPanel.
    public void OpenExamPanel()
    {
        // Changes no flags; during DoEndDay, IsUIOperating is already set by EndDay.
        ExamPanel.gameObject.SetActive(true);
    }

    // Instanitates the ThesisDefenseCanvas
    public void OpenThesisDefensePanel()
    {
         // Parented under MessageManager so that DoEndDay can later find its ThesisDefense with
         // GetComponentInChildren.
         GameObject.Instantiate(ThesisDefensePanel, MessageManager.Instance.transform);
    }

    // Its calling to close ExamPanel. 
    public void CloseExamPanel()
    {
        ExamPanel.gameObject.SetActive(false);
    }

    //使屏幕出现黑幕的一切演出，最后在调用天数流逝
    IEnumerator DoEndDay()
    {
        // The title depends on whether the next day reaches SemesterDayLong. For example, GetDay 4
        // gives next day 5, and the title reads 本学年第5天 unless 5 >= SemesterDayLong.
        GameObject go = GameObject.Instantiate(EndDayCoverPrefabs, UICanvas);

        //如果是在第一学期到第三学期
        if (GameManager.Instance.CurrentSchoolYear != SchoolYear.第四学年)
        {
            // SchoolYear.第四学年 gets a defense day instead of an exam day; the day count follows the
            // same rule in both branches.
            if (Timer.Instance.GetDay + 1 >= GameManager.SemesterDayLong)
            {
                go.GetComponent<BlackCover>().Title.text = "考试日";

            }
            else
            {
                go.GetComponent<BlackCover>().Title.text = "本学年第" + (Timer.Instance.GetDay + 1).ToString() + "天";

            }
        }
        else
        {
            if (Timer.Instance.GetDay + 1 >= GameManager.SemesterDayLong)
            {
                go.GetComponent<BlackCover>().Title.text = "答辩日";

            }
            else
            {
                go.GetComponent<BlackCover>().Title.text = "本学年第" + (Timer.Instance.GetDay + 1).ToString() + "天";

            }


        }

        // Waits for the cover to fully fade in before opening panels, so the switch happens behind
        // it.
        yield return StartCoroutine(go.GetComponent<UIAnimation>().FadeIn(0.5f));


        
        // Re-evaluates the same conditions as the title. GetDay cannot change between the two
        // checks because DayPass runs only later.
        if (GameManager.Instance.CurrentSchoolYear != SchoolYear.第四学年)
        {
            if (Timer.Instance.GetDay + 1 >= GameManager.SemesterDayLong)
            {
               
                // Exam day waits for a click, then opens the exam panel. Timer.DayPass is not
                // called in this branch.
                yield return StartCoroutine(WaitForClick());
                OpenExamPanel();
               
                //等待考试面板进行完成考试程序
                yield return StartCoroutine(go.GetComponent<UIAnimation>().FadeOut(0.5f));
                Destroy(go);

            }
            else
            {
                // Opens the table behind the cover, which sets IsMyTableOpen. World clicks stay
                // blocked until the player closes the table.
                OpenMyTablePanel();

                //province上有一个“单击继续”符号
                yield return StartCoroutine(WaitForClick());


                // DayPass runs only after the click, so the day-pass events subscribed in Start
                // clear mail and chats while the cover is still shown.
                Timer.Instance.DayPass();

                yield return StartCoroutine(go.GetComponent<UIAnimation>().FadeOut(0.5f));
                Destroy(go);
            }
        }
        else
        {
            // Defense day instantiates the defense panel before the click so it exists when
            // ThesisDenfenseBeggin is looked up after the fade.
            if (Timer.Instance.GetDay + 1 >= GameManager.SemesterDayLong)
            {
                //<开始学校答辩>
                OpenThesisDefensePanel();

                //province上有一个“单击继续”符号
                yield return StartCoroutine(WaitForClick());

                yield return StartCoroutine(go.GetComponent<UIAnimation>().FadeOut(0.5f));
                Destroy(go);

                //答辩开始
               MessageManager.Instance.GetComponentInChildren<ThesisDefense>().ThesisDenfenseBeggin();
            }
            else
            {
                OpenMyTablePanel();

                //province上有一个“单击继续”符号
                yield return StartCoroutine(WaitForClick());

               
                Timer.Instance.DayPass();

               
                yield return StartCoroutine(go.GetComponent<UIAnimation>().FadeOut(0.5f));
                Destroy(go);
            }


        }
        
    }


    //进入新的一年的演出过程
    public void NewYearBeggin()
    {
        // The day's chats are cleared before the cover appears, so no unread message blocks
        // closing the table in the new year.
        ClearTodayMessages();
        StartCoroutine(DoNewYearBeggin());
    }

    IEnumerator DoNewYearBeggin()
    {
        GameObject go = GameObject.Instantiate(EndDayCoverPrefabs, UICanvas);
        go.GetComponent<BlackCover>().Title.text = "新学年第1天";


        yield return StartCoroutine(go.GetComponent<UIAnimation>().FadeIn(0.5f));
        // Runs behind the faded-in cover: the exam panel closes, the table opens and all action
        // points are restored before the click prompt.
        CloseExamPanel();
        OpenMyTablePanel();
        Timer.Instance.ActionPointRecoverAll();
        //province上有一个“单击继续”符号
        yield return StartCoroutine(WaitForClick());
        // The dialogue depends on whether the new year is SchoolYear.第四学年.
        if (GameManager.Instance.CurrentSchoolYear != SchoolYear.第四学年)
        {
            DialogueManager.Instance.SayMyWord("新的一年开始了，好快啊。今年要不要选几门学分高的课程呢？；现在就打开选课系统看看吧。");

        }
        else
        {
            DialogueManager.Instance.SayMyWord("今年是在大学的最后一年了。虽然很舍不得，但是这是没办法的吧。；虽然今年不用上课了，但是还有毕业论文要完成，现在就去选论文题目吧。");

        }

        yield return StartCoroutine(go.GetComponent<UIAnimation>().FadeOut(0.5f));
        Destroy(go);
    }


    //往邮箱里发消息
    public void SendEmail(OriginEmail email)
    {
        // Each call wraps the template in a new EmailInBox and appends it, so sending the same
        // template twice gives two entries.
        EmailInBox eb = new EmailInBox(email);
        MyEmailList.Add(eb);
    }

    //检查是否有未读的邮件


    public bool CheckUnreadMail()
    {
        // Returns true on the first unchecked mail; an empty box returns false.
        foreach (EmailInBox eb in MyEmailList)
        {
            if (eb.EmailIsCheck == false)
            {
                return true;
            }
        }


        return false;
    }
    //内部销毁方法，当DayPass时邮箱里的东西被刷新
    private void ClearMyEmailBox()
    {
        //邮箱中垃圾被清理
         for (int i= MyEmailList.Count - 1; i >=0;i--)
        {
            // Iterates backwards so removals do not shift items still to be visited. DeleteByDay
            // mail always goes; other mail goes only if read. For example, [unread Keep, unread
            // DeleteByDay, read Keep] leaves only the first.
            if (MyEmailList[i].email.emailType.Equals(EmailType.DeleteByDay))
            {
                MyEmailList.Remove(MyEmailList[i]);
            }
            else
            {
                if (MyEmailList[i].EmailIsCheck)
                {
                    MyEmailList.Remove(MyEmailList[i]);
                }
            }
        }
    }



    //聊天接口设计的尝试


    // 发送微信消息
    public void SendWeChatMessage(XmlNode WeChatMessageNode)
    {

        // A null node is ignored, so a missing XML entry adds no message.
        if (WeChatMessageNode != null)
        {

         
            WeChatMessage wc = new WeChatMessage(WeChatMessageNode);
            MessagesToday.Add(wc);
            
        }
    }
    //清空今日发送的聊天内容
    private void ClearTodayMessages()
    {
        // Emptying this list also makes CheckUnreadMessage return false.
        MessagesToday.Clear();
    }

    //检查是否有未读的微信消息
    public bool CheckUnreadMessage()
    {
        // Returns true on the first unchecked message. The close and bed gates depend on this, so
        // an empty list never blocks them.
        foreach (WeChatMessage cm in MessagesToday)
        {
            if (cm.ChatMessageIsCheck == false)
            {
                return true;
            }
        }


        return false;
    }



    //向邮件循环中添加一个人

    public void MailListAdd (Character character)
    {
        // The command is built before sorting, and the command list keeps insertion order, not
        // MailList order.
        MailList.Add(character);
        GenerateCharacterWeChatMessageCommand(character.GetCharacterName);
        MailListSort();
    }

    //微聊流逝的方法
    public void WeChatMessageDayPass()
    {
        // Runs once per subscribed event and once more from LoadGame.
        foreach (CharacterWeChatMessageCommand cwmc in CharacterWeChatMessageCommandList)
        {
            cwmc.DayPass();
        }
    }

    //获取一个人的表白信息
    public WeChatMessage GetComfessionMessage(Character cha)
    {
        // Returns a new message wrapping the first matching command's confession content; if no
        // command matches, it logs an error and returns null.
        foreach (CharacterWeChatMessageCommand cwmc in CharacterWeChatMessageCommandList)
        {
            if (cwmc.character == cha)
            {
                return new WeChatMessage(cwmc.GetComfessionMessage());
            }
        }

        Debug.LogError("SomethingWrong");
        return null;
    }

    //根据经过初始化的联系人信息来生成消息指令集
    private void GenerateCharacterWeChatMessageCommand (string characterName)
    {
        // The character's XML node is passed to the command even when the lookup logged an error
        // and returned null.
        CharacterWeChatMessageCommand cwmc = new CharacterWeChatMessageCommand();
       

        XmlNode xn = LoadCharacterWeChatMessageCommandNode(characterName);
        cwmc.SetCharacter(CharacterManager.Instance.GetCharacter(characterName));
        cwmc.GenerateCharaacterWeChatMessageCommand(xn);

        CharacterWeChatMessageCommandList.Add(cwmc);
    }

      

    //从xml文件中通过角色名读出微信会话指令
    private XmlNode LoadCharacterWeChatMessageCommandNode(string characterName)
    {

        // Reloads and parses the whole WeChatDialogueSetting resource on every call, then returns
        // the first Dialogues element whose CharacterName attribute matches exactly.
        XmlDocument doc = LoadXml("WeChatDialogueSetting");
        XmlNodeList list = doc.SelectNodes("//Dialogues");
        foreach (XmlNode node in list)
        {
            if (((XmlElement)node).GetAttribute("CharacterName") == characterName)
            {
                return node;
            }
        }
        Debug.LogError("SomethingWrong");
        return null;
    }

    //微信会话目录排序
    private void MailListSort()
    {
        // Selection sort by GetCharacterInitials: each pass moves the smallest remaining item to
        // the new list. For example, initials C, A, B come out as A, B, C.
        List<Character> DifferentInitialsList = new List<Character>();

        while (MailList.Count != 0)
        {
            Character cha = MailList[0];
            foreach (Character nextCha in MailList)
            {
                // The strict comparison keeps the earlier item on ties, so contacts with equal
                // initials keep their relative order.
                if (nextCha.GetCharacterInitials < cha.GetCharacterInitials)
                {
                    cha = nextCha;
                }
            }
            MailList.Remove(cha);
            DifferentInitialsList.Add(cha);
        }

        // The original list object is left empty, and MailList now refers to the newly built list.
        MailList = DifferentInitialsList;
    }

    //生成妈妈的微信消息指令集，单独一个方法
    private void LoadMamaWeChatMessageCommand()
    {
        // The "妈妈" command is built with the MamaWeChatMessageCommand type instead of the plain
        // command used for other contacts.
        MamaWeChatMessageCommand mama = new MamaWeChatMessageCommand();
        XmlNode xnn = LoadCharacterWeChatMessageCommandNode("妈妈");
        mama.SetCharacter( CharacterManager.Instance.GetCharacter("妈妈"));
        mama.GenerateCharaacterWeChatMessageCommand(xnn);
      
        CharacterWeChatMessageCommandList.Add(mama);
    }

    //一个基本检测方法 , 当联系人列表中没有任何人时执行
    public void LoadOriginMailList()
    {
        // Adds "妈妈" without sorting, which is enough while she is the only contact.
        MailList.Add(CharacterManager.Instance.GetCharacter("妈妈"));
        LoadMamaWeChatMessageCommand();
    }

    public void LoadMailList(List<string> MaillistNames)
    {
        // "妈妈" is always added first through her own command type; the name check skips her in the
        // saved list so she is not added twice.
        MailList.Add(CharacterManager.Instance.GetCharacter("妈妈"));
        LoadMamaWeChatMessageCommand();
        foreach (string name in MaillistNames)
        {
            if (name != "妈妈")
            {
                MailListAdd(CharacterManager.Instance.GetCharacter(name));
            }
        }
    }


    //xml转化器
    //先初始化
    public XmlDocument LoadXml(string XmlName)
    {
        // Reads a TextAsset from Resources under XmlSetting/. Any exception, including a missing
        // asset, is logged and turned into a null return.
        XmlDocument doc = new XmlDocument();

        try
        {
            TextAsset zhuotext = Resources.Load("XmlSetting/" + XmlName) as TextAsset;
            //步骤二：给构造函数传入需要序列化的字符串
            //步骤三：以只读的方式打开XML文档,目的:为了让XML能像StreamReader一下进行顺序读取
            var xr = XmlReader.Create(new StringReader(zhuotext.text));
            //步骤四：加载一个XML的文档流
            doc.Load(xr);
            return doc;
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
            return null;

        }
    }

    //读取商城信息，和制作商城条目



    public bool IsCommodityOwn (string CommodityName)
    {
        foreach (Commodity com in CommodityList)
        {
            if (com.CommodityName == CommodityName)
            {
                return com.GetIsOwned;
            }
        }

        return false;
    }

    private void LoadCommodity()
    {
        // Appends to CommodityList, so each call adds another full set of items.
        XmlDocument doc = LoadXml("CommoditySettting");

        XmlNodeList categoryList = doc.SelectNodes("//Commoditise");
        foreach (XmlNode cNode in categoryList)
        {
            XmlElement cElement = (XmlElement)cNode;
            string category = cElement.GetAttribute("Catogery");
            // Enum.Parse throws if the Catogery attribute is not a Catogery member name.
            Catogery ca = (Catogery)Enum.Parse(typeof(Catogery), category);

            XmlNodeList commodidtyList = cNode.SelectNodes("descendant::Commodity");
            foreach (XmlNode comNode in commodidtyList)
            {
                XmlElement comElement = (XmlElement)comNode;
                //在这里逐个实例类Commidity
                string name = comElement.GetAttribute("Name");
                // Each Commodity must have Price, Detail and Effect children, and Price must parse
                // as an int.
                int price = int.Parse(comNode.SelectSingleNode("./Price").InnerText);
                string detail = comNode.SelectSingleNode("./Detail").InnerText;
                string effect = comNode.SelectSingleNode("./Effect").InnerText;

                Commodity ct = new Commodity(ca, name, price, detail, effect);
                CommodityList.Add(ct);
            }
        }

        // Runs last because CheckGift can only grant items already in CommodityList.
        CheckGift();
    }

    /// <summary>
    /// Each PlayerPrefs flag, when set to 1, grants the named commodity through GetThis if it is
    /// not already owned; several flags can apply in one call.
    /// </summary>
    public void CheckGift()
    {
        //一种买电动车时没捞到奖品以后可以捞的情况
        if (PlayerPrefs.HasKey("已兑换物品") && PlayerPrefs.HasKey("开启兑换功能") && PlayerPrefs.GetInt("已兑换物品") == 1 && PlayerPrefs.GetInt("开启兑换功能") == 1)
        {
            foreach (Commodity com in CommodityList)
            {
                if (com.CommodityName == "爱尼玛电动车" && !com.GetIsOwned)
                {
                    com.GetThis();
                }
            }
        }
        //一种看广告兑换无门槛超值惊喜的情况
        if (PlayerPrefs.HasKey("看广告兑换成功轮滑鞋") && PlayerPrefs.GetInt("看广告兑换成功轮滑鞋") == 1)
        {
            foreach (Commodity com in CommodityList)
            {
                if (com.CommodityName == "轮滑鞋" && !com.GetIsOwned)
                {
                    com.GetThis();
                }
            }
        }

        if (PlayerPrefs.HasKey("看广告兑换成功体重秤") && PlayerPrefs.GetInt("看广告兑换成功体重秤") == 1)
        {
            foreach (Commodity com in CommodityList)
            {
                if (com.CommodityName == "体重秤" && !com.GetIsOwned)
                {
                    com.GetThis();
                }
            }
        }
    }




    //递增胜率
    public void WinRateIncrease(int value)
    {
        // Adds, then caps. For example, 95 + 10 becomes 100, while the message still reports +10%.
        // There is no lower bound.
        WinRate += value;

        if (WinRate > EveryRankDeltaWinpoint)
        {
            WinRate = EveryRankDeltaWinpoint;
        }

        MessageManager.Instance.PushMessageInStack("排位胜率+" + value.ToString() +"%");
    }

    //递增胜率而不显示
    public void WinRateIncreaseAndNoDisplay(int value)
    {
        WinRate += value;

        if (WinRate > EveryRankDeltaWinpoint)
        {
            WinRate = EveryRankDeltaWinpoint;
        }
    }

    //设置每个段位需要达到的胜点的值
    private void SetLOLRank_WinPointList()
    {
        //共8个段位
        //一共有7个需要达到的胜点，青铜段位到大师段位
        for (int i = 1; i <= 7; i++)
        {
            // Integer thresholds (i² + 1) × 100 / 2 for i = 1..7 give 100, 250, 500, 850, 1300,
            // 1850, 2500.
            LolRank_WinPointList.Add((int)((Mathf.Pow(i, 2) + 1) * EveryRankDeltaWinpoint) / 2);
        }

    }

    //每个赛季开始时计算当前的排位段位
    private void DeterminLolRank()
    {
        // Keeps the last threshold reached. For example, 600 points meets indices 0 to 2, so count
        // = 4. Below 100 the count stays 1.
        int count = 1;
        for (int i = 0; i < LolRank_WinPointList.Count; i++)
        {
            if (WinPoint >= LolRank_WinPointList[i])
            {
                count = (i + 2);
            }
        }

        // With 2500 or more points the loop gives 8; the clamp keeps 7 as the highest rank value.
        if (count > 7)
        {
            count = 7;
        }
        lolRank = (LOLRank)count;
    }
    //加载数据
    public void SetAllLolData(int CurrentWinPoint, int WinRate)
    {
        // The parameter WinRate shadows the field, hence this.WinRate. The threshold list must be
        // built before DeterminLolRank reads it.
        WinPoint = CurrentWinPoint;
        this.WinRate = WinRate;
        SetLOLRank_WinPointList();  //与存储量无关
        DeterminLolRank();//存储
    }

    //胜点增加
    public void WinPiontGain(int winPoint, ref bool IsPromoted)
    {

        // A gain above 100 is logged but still applied. Within the limit, one gain can cross at
        // most one threshold, because every gap between thresholds is at least 100.
        if (winPoint > EveryRankDeltaWinpoint)
        {
            Debug.LogError("WinPointIsOutOfLimit");
        }
        WinPoint += winPoint;
        LOLRank lastTimelolRank = lolRank;

        DeterminLolRank();
        MessageManager.Instance.PushMessageInStack("胜点+" + winPoint.ToString());
        // IsPromoted is only ever set to true, so the caller must initialise it to false.
        if (!lastTimelolRank.Equals(lolRank))
        {
            RankPromote();
            IsPromoted = true;
        }
    }


    private void RankPromote()
    {
        // Adds the step between f(rank−1) and f(rank−2), where f(n) = int(n^1.8 × 10). For
        // example, reaching rank 3 adds 34 − 10 = 24. These steps add up to the total shown by
        // GetRankEffectStr.
        Player.Instance.playerPropertise.WisdomGainEveryday += ((int)(Mathf.Pow((int)(lolRank - 1), 1.8f) * 10) - (int)(Mathf.Pow((int)(lolRank - 2), 1.8f) * 10));

        // The same achievement key is passed on every promotion.
        AchivementSystem.Instance.MakeAchivement("最强王者");
        
    }

    public string GetRankEffectStr()
    {
        // Shows f(rank−1): rank 4 gives 3^1.8 ≈ 7.22, so the text is 智力+72/天.
        return "智力+" + ((int)(Mathf.Pow((int)(lolRank - 1), 1.8f) * 10)).ToString() + "/天";
    }





    //递增好书概率
    public void SetFindGoodBookRate(int value)
    {
        // Assigns directly with no cap, unlike the two increase methods.
        FindGoodBookRate = value;
    }
    //加载数据
    public void SetAllLibraryData(int FindGoodBookRate, BorrowHistory borrowHistory)
    {
        // The achievement and percent are recomputed immediately from the restored history.
        this.FindGoodBookRate = FindGoodBookRate;
        this.borrowHistory = borrowHistory;
        CaculateAchivement();
    }

    //递增好书概率
    public void FindGoodBookRateIncreaseAndTalk(int value)
    {
        // Capped at 100 in the same way as WinRate; the message still shows the full requested
        // value.
        FindGoodBookRate += value;

        if (FindGoodBookRate > EveryRankDeltaWinpoint)
        {
            FindGoodBookRate = EveryRankDeltaWinpoint;
        }

        MessageManager.Instance.PushMessageInStack("找到好书概率+" + value.ToString()+"%");
    }

    //递增好书概率且不讲话
    public void FindGoodBookRateIncrease(int value)
    {
        FindGoodBookRate += value;

        if (FindGoodBookRate > EveryRankDeltaWinpoint)
        {
            FindGoodBookRate = EveryRankDeltaWinpoint;
        }
    }



    //阅读器阅读方法
    public BookLevel FindBooks()
    {
        //默认的三种书的概率，点击图书馆按钮后不变
        float OddsForBad = 0.5f;
        // The result depends only on this draw: below 1/6 gives 很好, 1/6 up to 0.5 gives 好, and the
        // rest gives 一般. That is about 1/6, 1/3 and 1/2.
        float odds = UnityEngine.Random.value;

        if (OddsForBad > odds)
        {
            if (OddsForBad / 3 > odds)
            {
                return BookLevel.很好;
            } 
            else
            {
                return BookLevel.好;
            }
        } else
        {
            return BookLevel.一般;
        }
    }

    public void ReadABook(BookType bookType)
    {
        // Counts one borrow in the category matching the book type.
        switch (bookType)
        {
            case BookType.古籍经典:
                borrowHistory.ClassicsBorrowNum += 1;
                break;
            case BookType.文学艺术:
                borrowHistory.ArtsBorrowNum += 1;
                break;
            case BookType.科普读物:
                borrowHistory.PopularScienceBorrowNum += 1;
                break;
            default:
                // An unknown type changes no count but still recomputes the title below.
                Debug.LogError("SomethingWrong");
                break;
        }


        CaculateAchivement();
    }


    //计算读书完成率
    public void CaculateAchivement()
    {
        int totalNum = borrowHistory.GetTotalBorrowNum;

        CaculatePercent(totalNum);
        readingTitle = ReadingTitle.无;

        // Sequential ifs let the highest met threshold win. For example, 30 borrows passes 5, 15
        // and 30, so the title is 博闻强识.
        if (totalNum >= 5)
        {
            readingTitle = ReadingTitle.小有所学;
        }

        if (totalNum >= 15)
        {
            readingTitle = ReadingTitle.识字知书;
        }

        if (totalNum >= 30)
        {
            readingTitle = ReadingTitle.博闻强识;
        }

        if (totalNum >= 50)
        {
            readingTitle = ReadingTitle.学富五车;
        }

        if (totalNum >= 75)
        {
            readingTitle = ReadingTitle.博古通今;
        }
        
    }


    public void CaculatePercent(int totalNum)
    {
        // For example, 40 borrows gives 0.5333 → 0.533, and 75 or more gives 0.999.
        Percent = totalNum / 75.0f;
        //进度条只能显示0.000了
        Percent = (float)System.Math.Round(Percent, 3);
        if (Percent >= 0.999f)
        {
            Percent = 0.999f;
        }

    }





    /// <summary>
    /// New-game setup. It creates the contact list with "妈妈" and has every command send its opening
    /// message. It then sets win point 0 and win rate 30, which is rank 1 because 0 is below 100.
    /// Finally it sends the welcome mail and loads the shop, with CheckGift applied.
    /// </summary>
    public void 初始化()
    {
       
        LoadOriginMailList();
        CharacterWeChatMessageCommandList.ForEach(cwmc => cwmc.SendGameBegginMessage());
        SetAllLolData(0, 30);
        SendEmail(new OriginEmail { emailType = EmailType.Keep, sender = "教务处", title = "入学通知", content = "欢迎入学！每学年第10天是考试日，请按时选课、认真学习。" });


        //随后读取商城信息
        LoadCommodity();
    }


    //保存
    public void SaveDate()
    {
        // Only contact names are written for MailList; LoadMailList rebuilds the characters and
        // commands from those names.
        InteractiveManagerDateSaver ids = new InteractiveManagerDateSaver();

        foreach (Character ch in MailList)
        {
            ids.MailistName.Add(ch.GetCharacterName);
        }

        // These lists are stored by reference, and BinaryFormatter needs their element types to be
        // serializable.
        ids.RecieveMailFirstSentenceList = ReceivedMessagesFirstSentence;
        ids.CommoditiseList = CommodityList;
        ids.CurrentWinRate = WinRate;
        ids.CurrentWinPoint = WinPoint;


        BinaryFormatter formatter = new BinaryFormatter();
        // File.Create overwrites any earlier save at the same path.
        FileStream saveFile = File.Create(Application.persistentDataPath + "/intera.save");
        formatter.Serialize(saveFile, ids);
        saveFile.Close();
    }


    public void LoadGame()
    {
        //如果文件存在的话
        if (File.Exists(Application.persistentDataPath+ "/intera.save"))
        {
            // A missing save file leaves all state unchanged. The using declaration disposes the
            // stream at the end of this block.
            BinaryFormatter formatter = new BinaryFormatter();
            using FileStream loadFile = File.Open(Application.persistentDataPath + "/intera.save", FileMode.Open);
            InteractiveManagerDateSaver loadnote = (InteractiveManagerDateSaver)formatter.Deserialize(loadFile);

            //读取两个邮箱信号
            LoadMailList(loadnote.MailistName);

            ReceivedMessagesFirstSentence = loadnote.RecieveMailFirstSentenceList;
            

            // Replaces the list with the saved objects, so ownership comes from the save and
            // LoadCommodity is not run on this path.
            CommodityList = loadnote.CommoditiseList;

            WinRate = loadnote.CurrentWinRate;
            WinPoint = loadnote.CurrentWinPoint;
            // Reassigns the same values, but also builds the threshold list and derives lolRank,
            // neither of which is saved.
            SetAllLolData(WinPoint, WinRate);


            // Steps each rebuilt contact command once after loading.
            WeChatMessageDayPass();

        }
        

    }

}
