/*
 * Loads subjects, courses and theses from XML settings into shared lists, then runs each school
 * term over them. NextSemester picks the subjects whose semester matches the current school year
 * and moves passed selected courses into PassCourseList. ExamBeggin runs every subject's and
 * course's Exam and records an averaged ExamResult, while the query methods read the same lists
 * for grade point, failure count and prerequisites. Every reward amount is derived from the
 * difficulty through CaculateValue. The lists stay empty until 初始化 or LoadGame fills them, and
 * SaveDate and LoadGame write and read them as one binary file through a type-restricting binder.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml;
using System.IO;
using System;
using System.Runtime.Serialization.Formatters.Binary;
using Random = System.Random;
using UnityEngine.Serialization;
using System.Runtime.Serialization;

/// <summary>
/// Holds the state the methods below share: the lists, the selected thesis and the last exam
/// result.
/// </summary>
public class SubjectManager : MonoBehaviour
{
    //存储了所有科目
    [HideInInspector] public List<Subject> SubjectList = new List<Subject>();
    /// <summary>
    /// Subjects of the current school year. LoadSubject seeds it with semester-1 subjects and
    /// NextSemester rebuilds it. ExamBeggin, DetermineThisSemesterExamRank and
    /// GetCurrentNotPassSubject read it.
    /// </summary>
    [HideInInspector] public List<Subject> SemesterSubjectList = new List<Subject>();
    /// <summary>
    /// Every course from NewCourseSetting; GetCourseByName searches it.
    /// </summary>
    [HideInInspector] public List<Course> AllCourseList = new List<Course>();
    /// <summary>
    /// Courses whose IsPass flag was set when NextSemester ran; IsContainsPassCourse checks names
    /// against it. Entries are appended with no duplicate check.
    /// </summary>
    [HideInInspector] public List<Course> PassCourseList = new List<Course>();
    /// <summary>
    /// Courses chosen for the running term. They are examined alongside SemesterSubjectList and
    /// cleared by NextSemester after passed ones are moved to PassCourseList.
    /// </summary>
    [HideInInspector] public List<Course> SelectCourseThisSemester = new List<Course>();
    /// <summary>
    /// Filled by LoadThesises, one entry per Thesis node in document order.
    /// </summary>
    [HideInInspector] public List<Thesis> ThesisList = new List<Thesis>();   
    [HideInInspector] public List<Subject> FinishSubjectList = new List<Subject>();
    /// <summary>
    /// CheckGameIsOver compares its count with 最大挂科数.
    /// </summary>
    [HideInInspector] public List<Subject> SubjectThatNoPass = new List<Subject>();
    /// <summary>
    /// DetermineThisSemesterExamRank appends one ExamResult per call, so the list grows by one with
    /// each exam.
    /// </summary>
    public List<ExamResult> ExamResultList = new List<ExamResult>();

    [HideInInspector] public List<Academy> AcademyList = new List<Academy>();
    /// <summary>
    /// Its HadLearnedLessonToday flag is what GetHadLearnLessonToday returns.
    /// </summary>
    [HideInInspector]public TeachingBuilding TheFirstTeachingBuilding = new TeachingBuilding();

    /// <summary>
    /// Set by the first instance to wake; SubjectTable reads it through SubjectManager.Instance.
    /// </summary>
    public static SubjectManager Instance;

    [SerializeField] private MyComputerPanel mycomputerPanel;

    /// <summary>
    /// Failure limit read by CheckGameIsOver.
    /// </summary>
    public const int 最大挂科数 = 3;

    /// <summary>
    /// Set by DetermineThisSemesterExamRank and read by both result-text methods, so an exam must
    /// have run before either is called. SaveDate does not store it.
    /// </summary>
    public ExamResult LastExamResult;
    /// <summary>
    /// DoThesisAction requires DetermineThesis or LoadGame to have set this.
    /// </summary>
    public SelectedThesis selectedThesis;

    private void Awake()
    {
        // A second SubjectManager leaves Instance pointing at the first one and is not destroyed.
        if (Instance == null)
        {
            Instance = this;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        // Opens the course selection UI whenever the school year begins; GameManager.Instance must
        // already exist when Start runs.
        GameManager.Instance.SchoolYearBegginEvent += OpenSelectCourseSystem;
    }

    /// <summary>
    /// 根据难度计算具体数值
    /// </summary>
    private int CaculateValue(int difficulty)
    {
        // Raises the difficulty to the power 1.8 and truncates: 1 gives 1, 2 gives 3 (3.48) and 3
        // gives 7 (7.22). A difficulty of 0 gives 0, which the growth formulas later divide by, so
        // any entry with rewards needs a difficulty of at least 1.
        return (int)Mathf.Pow(difficulty, 1.8f);
    }

    #region 各种加载

    //去XML中加载论文
    private void LoadThesises()
    {
        //找到xml路径
        XmlDocument doc = new XmlDocument();
        // A missing asset or malformed XML is only logged, and loading goes on with whatever the
        // document holds.
        try
        {
            TextAsset TextAsset = Resources.Load("XmlSetting/ThesisesSetting") as TextAsset;
            XmlReader reader = XmlReader.Create(new StringReader(TextAsset.text));
            doc.Load(reader);
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
        }

        //找到所有的论文
        XmlNodeList Thesiss = doc.SelectNodes("//Thesis");

        // Each Thesis node needs Title, Abstract and KeyWords children. If one is missing,
        // SelectSingleNode returns null and reading InnerText throws.
        foreach (XmlNode thesisNode in Thesiss)
        {
            //题目
            string Title = thesisNode.SelectSingleNode("./Title").InnerText;
            //摘要
            string Abstract = thesisNode.SelectSingleNode("./Abstract").InnerText;
            //关键词
            string KeyWord = thesisNode.SelectSingleNode("./KeyWords").InnerText;

            Thesis NewThesis = new Thesis(Title, Abstract, KeyWord);
            ThesisList.Add(NewThesis);
        }
    }

    //去xml中加载所有的科目
    private void LoadSubject()
    {
        //xml文档
        XmlDocument doc = InteractiveManager.Instance.LoadXml("SubjectSetting");

        //找到XML路径
        XmlNodeList Subjects = doc.SelectNodes("//Subject");
        //循环找到每一个节点
        foreach (XmlNode subject in Subjects)
        {
            //科目名
            string SubjectName;
            // The name comes from the Name attribute of the Subject element; every other field
            // comes from descendant elements.
            XmlElement xl = (XmlElement) subject;
            SubjectName = xl.GetAttribute("Name");

            //科目学期
            int Semester = int.Parse(subject.SelectSingleNode("descendant::Semester").InnerText);
            //科目学分
            int Credit = int.Parse(subject.SelectSingleNode("descendant::Credit").InnerText);
            //科目难度
            string Difficulty = subject.SelectSingleNode("descendant::Difficulty").InnerText;

            //科目类型
            string SubjectType = subject.SelectSingleNode("descendant::SubjectType").InnerText;

            //科目奖励
            XmlNodeList RewardProperyList = subject.SelectNodes("descendant::DenpendProperty");
            // The reward type sets the base amount: Only gives CaculateValue(d)*100, Main gives
            // *75 and Subsidiary gives *25. Any other type value adds nothing. At difficulty 3
            // (CaculateValue 7), a Main reward is 525.
            List<PropertiseAndValue> SubjectReward = new List<PropertiseAndValue>();

            foreach (XmlNode RewardPropery in RewardProperyList)
            {
                XmlElement nowElement = (XmlElement) RewardPropery;
                if (nowElement.GetAttribute("type") != null)
                {
                    switch (nowElement.GetAttribute("type"))
                    {
                        case "Only":
                            PropertiseAndValue tempRewardInfor = new PropertiseAndValue()
                            {
                                propertyName =
                                    (角色属性名) Enum.Parse(typeof(角色属性名),
                                        RewardPropery.SelectSingleNode("descendant::角色属性名").InnerText),
                                rewardType = RewardType.Once,
                            };
                            //计算公式
                            //公式系数
                            tempRewardInfor.value = CaculateValue(int.Parse(Difficulty)) * 100;
                            SubjectReward.Add(tempRewardInfor);
                            break;
                        case "Main":
                            PropertiseAndValue tempRewardInfor2 = new PropertiseAndValue()
                            {
                                propertyName =
                                    (角色属性名) Enum.Parse(typeof(角色属性名),
                                        RewardPropery.SelectSingleNode("descendant::角色属性名").InnerText),
                                rewardType = RewardType.Once,
                            };
                            //计算公式
                            //公式系数
                            tempRewardInfor2.value = CaculateValue(int.Parse(Difficulty)) * 75;
                            SubjectReward.Add(tempRewardInfor2);
                            break;
                        case "Subsidiary":
                            PropertiseAndValue tempRewardInfor3 = new PropertiseAndValue()
                            {
                                propertyName =
                                    (角色属性名) Enum.Parse(typeof(角色属性名),
                                        RewardPropery.SelectSingleNode("descendant::角色属性名").InnerText),
                                rewardType = RewardType.Once,
                            };
                            //计算公式
                            //公式系数
                            tempRewardInfor3.value = CaculateValue(int.Parse(Difficulty)) * 25;
                            SubjectReward.Add(tempRewardInfor3);
                            break;
                    }
                }
            }

            //学习要返回的成长属性
            List<PropertiseAndValue> LearnReturnPropertise = new List<PropertiseAndValue>();
            // Daily growth per reward is difficulty*value/CaculateValue(d)/25/2 in integer steps,
            // never below 1. For a Main reward at difficulty 3: 1575, then 225, then 9, then 4. A
            // Subsidiary reward there gives 1 and an Only reward gives 6.
            foreach (var reward in SubjectReward)
            {
                PropertiseAndValue tempRewardInfor = new PropertiseAndValue()
                {
                    propertyName = reward.propertyName,
                    rewardType = RewardType.EveryDays,
                    value = Mathf.Max(1, int.Parse(Difficulty) * reward.value / CaculateValue(int.Parse(Difficulty)) / 25/2),
                };
                LearnReturnPropertise.Add(tempRewardInfor);
            }

            //学习完成后额外返回的成长属性
            List<PropertiseAndValue> LearnAdditionReturnPropertise = new List<PropertiseAndValue>();
            // Completion bonus per reward. Dividing value by CaculateValue(d) recovers the type
            // factor (100, 75 or 25), so /25 gives 4, 3 or 1. That is then multiplied by
            // difficulty*100 and divided by 8. For a Main reward at difficulty 3: 3*3*100=900,
            // /2=450, /4=112.
            foreach (var reward in SubjectReward)
            {
                PropertiseAndValue tempRewardInfor = new PropertiseAndValue()
                {
                    propertyName = reward.propertyName,
                    rewardType = RewardType.Once,
                    value = reward.value / CaculateValue(int.Parse(Difficulty))/ 25 * int.Parse(Difficulty)*100/2/4,
                };
                LearnAdditionReturnPropertise.Add(tempRewardInfor);
            }

            //完成后出现的话
            string FinishWords = subject.SelectSingleNode("descendant::FinishWord").InnerText;

            //创建科目类
            Subject newSubject = new Subject(
                SubjectName,
                (global::SubjectType)System.Enum.Parse(typeof(global::SubjectType), SubjectType),
                Credit,
                Semester,
                int.Parse(Difficulty),
                SubjectReward,
                LearnReturnPropertise,
                FinishWords,
                LearnAdditionReturnPropertise
            );

            //加入科目列表
            SubjectList.Add(newSubject);

            // Seeds the first term's list at load time, before any NextSemester call.
            if (newSubject.GetSemester == 1)
                SemesterSubjectList.Add(newSubject);
        }
    }

    //加载课程
    private void LoadCourse()
    {
        //xml文档
        XmlDocument doc = InteractiveManager.Instance.LoadXml("NewCourseSetting");

        //找到XML路径
        XmlNodeList Trees = doc.SelectNodes("//Courses");

        // Each Courses element's Trees attribute is passed to every Course nested in it. Every
        // course is created with semester 1, whatever the file holds.
        foreach (XmlNode subjectTree in Trees)
        {
            //科目树
            string SubjectTree;
            SubjectTree = ((XmlElement) subjectTree).GetAttribute("Trees");


            XmlNodeList Courses = subjectTree.SelectNodes("descendant::Course");
            foreach (XmlNode subject in Courses)
            {
                //课程
                //第几级课程
                int Level = int.Parse(((XmlElement) subject).GetAttribute("Level"));

                //经过这节课程的时候是否会拿到前置课程
                string TempIsPass = subject.SelectSingleNode("descendant::IsPass").InnerText;
                // Any IsPass text other than Yes or No leaves the flag false.
                bool IsPass = false;
                switch (TempIsPass)
                {
                    case "No":
                        IsPass = false;
                        break;
                    case "Yes":
                        IsPass = true;
                        break;
                }

                //需要的科目
                List<string> NeedSubjectName = new List<string>();
                // Each NeedSubject element adds one name in document order; with none, the list is
                // empty.
                foreach (XmlNode need in subject.SelectNodes("descendant::NeedSubject")) NeedSubjectName.Add(need.InnerText);

                //科目名
                string SubjectName;
                XmlElement xl = (XmlElement) subject;
                SubjectName = xl.GetAttribute("Name");


                //科目学期
                int Semester = 1;
                //科目学分
                int Credit = int.Parse(subject.SelectSingleNode("descendant::Credit").InnerText);
                //科目难度
                string TempDifficulty = subject.SelectSingleNode("descendant::Difficulty").InnerText;
                // The same Difficulty text is also read with int.Parse below, so it must be an
                // integer string; Enum.Parse accepts numeric text.
                Difficulty SubjectDifficulty = (Difficulty)Enum.Parse(typeof(Difficulty), TempDifficulty);

                //科目类型
                string SubjectType = subject.SelectSingleNode("descendant::SubjectType").InnerText;

                //科目奖励
                XmlNodeList RewardProperyList = subject.SelectNodes("descendant::DenpendProperty");
                // Reward amounts use the same type factors as in LoadSubject.
                List<PropertiseAndValue> SubjectReward = new List<PropertiseAndValue>();

                foreach (XmlNode RewardPropery in RewardProperyList)
                {
                    XmlElement nowElement = (XmlElement) RewardPropery;
                    if (nowElement.GetAttribute("type") != null)
                    {
                        switch (nowElement.GetAttribute("type"))
                        {
                            case "Only":
                                PropertiseAndValue tempRewardInfor = new PropertiseAndValue()
                                {
                                    propertyName =
                                        (角色属性名) Enum.Parse(typeof(角色属性名),
                                            RewardPropery.SelectSingleNode("descendant::角色属性名").InnerText),
                                    rewardType = RewardType.Once,
                                };
                                //计算公式
                                //公式系数
                                tempRewardInfor.value = CaculateValue(int.Parse(TempDifficulty)) * 100;
                                SubjectReward.Add(tempRewardInfor);
                                break;
                            case "Main":
                                PropertiseAndValue tempRewardInfor2 = new PropertiseAndValue()
                                {
                                    propertyName =
                                        (角色属性名) Enum.Parse(typeof(角色属性名),
                                            RewardPropery.SelectSingleNode("descendant::角色属性名").InnerText),
                                    rewardType = RewardType.Once,
                                };
                                //计算公式
                                //公式系数
                                tempRewardInfor2.value = CaculateValue(int.Parse(TempDifficulty)) * 75;
                                SubjectReward.Add(tempRewardInfor2);
                                break;
                            case "Subsidiary":
                                PropertiseAndValue tempRewardInfor3 = new PropertiseAndValue()
                                {
                                    propertyName =
                                        (角色属性名) Enum.Parse(typeof(角色属性名),
                                            RewardPropery.SelectSingleNode("descendant::角色属性名").InnerText),
                                    rewardType = RewardType.Once,
                                };
                                //计算公式
                                //公式系数
                                tempRewardInfor3.value = CaculateValue(int.Parse(TempDifficulty)) * 25;
                                SubjectReward.Add(tempRewardInfor3);
                                break;
                        }
                    }
                }

                //学习要返回的成长属性
                List<PropertiseAndValue> LearnReturnPropertise = new List<PropertiseAndValue>();
                // Uses the same daily and completion formulas as LoadSubject, so equal difficulty
                // and type give equal growth.
                foreach (var reward in SubjectReward)
                {
                    PropertiseAndValue tempRewardInfor = new PropertiseAndValue()
                    {
                        propertyName = reward.propertyName,
                        rewardType = RewardType.EveryDays,
                        value = Mathf.Max(1,
                            int.Parse(TempDifficulty) * reward.value / CaculateValue(int.Parse(TempDifficulty)) / 25/2),
                    };
                    LearnReturnPropertise.Add(tempRewardInfor);
                }

                //学习完成后额外返回的成长属性
                List<PropertiseAndValue> LearnAdditionReturnPropertise = new List<PropertiseAndValue>();
                foreach (var reward in SubjectReward)
                {
                    PropertiseAndValue tempRewardInfor = new PropertiseAndValue()
                    {
                        propertyName = reward.propertyName,
                        rewardType = RewardType.Once,
                        value = reward.value / CaculateValue(int.Parse(TempDifficulty)) / 25 *
                                int.Parse(TempDifficulty)*100/2/4,
                    };
                    LearnAdditionReturnPropertise.Add(tempRewardInfor);
                }

                //完成后出现的话
                string FinishWords = subject.SelectSingleNode("descendant::FinishWord").InnerText;

                //创建课程类
                Course newSubject = new Course(
                    SubjectName,
                    (global::SubjectType)System.Enum.Parse(typeof(global::SubjectType), SubjectType),
                    Credit,
                    Semester,
                    int.Parse(TempDifficulty),
                    SubjectReward,
                    LearnReturnPropertise,
                    FinishWords,
                    LearnAdditionReturnPropertise,
                    Level, IsPass, NeedSubjectName, SubjectTree
                );

                //加入科目列表
                AllCourseList.Add(newSubject);
            }
        }
    }

    //加载书院和课程
    private void LoadAcademyAndLesson()
    {
        // Reads a project-relative file path rather than going through Resources.Load like the
        // other loaders; a failure is only logged.
        XmlDocument doc = new XmlDocument();
        // A null XmlResolver keeps the document from fetching external entities or DTDs.
        doc.XmlResolver = null;
        try
        {
            doc.Load("Assets/Resources/XmlSetting/AcademySetting.xml");
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
        }

        XmlNodeList Academys = doc.SelectNodes("//Academy");
        foreach (XmlNode academyNode in Academys)
        {
            string Academyname = ((XmlElement) academyNode).GetAttribute("name");

            var AddToObject = new Academy()
            {
                AcademyName = Academyname,
            };
            // The Academy is added to the list first; its lessons are appended to the same object
            // afterwards.
            AcademyList.Add(AddToObject);
            
            XmlNodeList lessons = academyNode.SelectNodes("descendant::lesson");
            foreach (XmlNode lesson in lessons)
            {
                // A condition of "1" builds a OneSkill lesson with skill type, required value and
                // priority. Any other value builds a NoCondition lesson with only a name and
                // priority, leaving the skill fields unassigned.
                if (((XmlElement) lesson.SelectSingleNode("descendant::LessonCondition")).GetAttribute("condition") ==
                    "1")
                {
                    var lessonName = lesson.SelectSingleNode("descendant::lessonName").InnerText;
                    var lessonCondition = LessonCondition.OneSkill;
                    var skillNeeded = lesson.SelectSingleNode("descendant::SkillType").InnerText;
                    // The SkillType text must name a SkillType member or Enum.Parse throws.
                    var skillType = (SkillType) Enum.Parse(typeof(SkillType), skillNeeded);
                    var skillValue = int.Parse(lesson.SelectSingleNode("descendant::RequireValue").InnerText);
                    var skillPriority = int.Parse(lesson.SelectSingleNode("descendant::priority").InnerText);
                    var lessonstuct = new Lessons()
                    {
                        LessonName = lessonName,
                        lessonCondition = lessonCondition,
                        SkiilNeeded = skillType,
                        SkillValue = skillValue,
                        priority = skillPriority,
                    };
                    AddToObject.LessonsList.Add(lessonstuct);
                }
                else
                {
                    var lessonName = lesson.SelectSingleNode("descendant::lessonName").InnerText;
                    var lessonCondition = LessonCondition.NoCondition;
                    var skillPriority = int.Parse(lesson.SelectSingleNode("descendant::priority").InnerText);
                    var lessonstuct = new Lessons()
                    {
                        LessonName = lessonName,
                        lessonCondition = lessonCondition,
                        priority = skillPriority,
                    };
                    AddToObject.LessonsList.Add(lessonstuct);
                }
            }
        }
    }
    #endregion


    /// <summary>
    /// 计算至今为止的总绩点
    /// </summary>
    /// <returns></returns>
    public float CaculateTotalGradePoint()
    {
        //找到目前学期
        int Semester = (int) GameManager.Instance.CurrentSchoolYear;
        //上学期及以前的科目数量
        int NumberOfSubject = 0;
        //历次科目总学分
        int AllCredit = 0;
        //总积分
        int AllScore = 0;

        // Takes a credit-weighted mean of GetScore over SubjectList entries from semesters before
        // the current school year; courses are not included. Integer division drops the fraction
        // before the float return: scores 90 (3 credits) and 81 (2 credits) give 432/5 = 86.
        foreach (Subject subject in SubjectList)
        {
            if (subject.GetSemester < Semester)
            {
                NumberOfSubject++;
                AllCredit += subject.GetCredit;
                AllScore += subject.GetScore * subject.GetCredit;
            }
        }

        // With no earlier subjects, as in the first year, the result is 0.
        if (AllCredit > 0)
        {
            return (AllScore / AllCredit);
        }

        return 0;
    }

    //来到下一个学年
    public void NextSemester()
    {
        // Rebuilds the term list from CurrentSchoolYear as it stands at call time.
        SemesterSubjectList.Clear();
        foreach (Subject subject in SubjectList)
        {
            if (subject.GetSemester == (int) GameManager.Instance.CurrentSchoolYear)
            {
                SemesterSubjectList.Add(subject);
                Debug.Log(subject.GetSubjectName);
            }
        }

        // Only selected courses with IsPass set move to PassCourseList. The rest leave the
        // selection when it is cleared below and stay in AllCourseList.
        foreach (Course course in SelectCourseThisSemester)
        {
            if (course.GetIsPass)
            {
                PassCourseList.Add(course);
            }
        }

        SelectCourseThisSemester.Clear();
    }

    //用名字获取课程(调试专用！！)
    public Course GetCourseByName(string CourseName)
    {
        // Scans linearly and returns the first name match. With no match it logs an error and
        // returns null, so callers must check the result.
        foreach (Course course in AllCourseList)
        {
            if (course.GetSubjectName == CourseName)
            {
                return course;
            }
        }

        Debug.LogError("没有这门课");
        return null;
    }

    /// <summary>
    /// 是否掌握前置课程
    /// </summary>
    /// <returns></returns>
    public bool IsContainsPassCourse(string CourseName)
    {
        // Compares names exactly against PassCourseList, so a course counts once NextSemester or a
        // loaded save has put it there.
        foreach (Course course in PassCourseList)
        {
            if (course.GetSubjectName == CourseName)
                return true;
        }

        return false;
    }

    /// <summary>
    /// Both panel methods forward to mycomputerPanel, which must be assigned in the Inspector.
    /// </summary>
    public void OpenSelectCourseSystem()
    {
        mycomputerPanel.SelectCourseSystemSetActive();
    }

    public void CloseSelectCourseSystem()
    {
        mycomputerPanel.SelectCourseSystemSetFalse();
    }

    //用优先级排序
    public List<Course> SortingCourseByLevel(List<Course> SortingList)
    {
        // Selection sort from highest to lowest GetCourseLevel. It empties the list passed in and
        // returns the new order in a fresh list. Levels 1, 3, 2 come out as 3, 2, 1; with equal
        // levels the earlier course goes first because the comparison is strict.
        List<Course> NewList = new List<Course>();
        int i = 0;
        // The counter caps the work at 1000 picks; in a longer list, the remaining courses stay in
        // SortingList and are left out of the result.
        while ((SortingList.Count != 0 && i < 1000))
        {
            Course tempCourse = SortingList[0];
            foreach (var course in SortingList)
            {
                if (tempCourse.GetCourseLevel < course.GetCourseLevel)
                {
                    tempCourse = course;
                }
            }

            SortingList.Remove(tempCourse);
            NewList.Add(tempCourse);
            i++;
            Debug.Log(i.ToString());
        }

        return NewList;
    }

    //开始考试
    public void ExamBeggin()
    {
        // Every term subject and selected course is examined first, so the ranking step below
        // averages scores as they stand after the Exam calls.
        foreach (var subject in SemesterSubjectList)
        {
            subject.Exam();
        }

        foreach (var Course in SelectCourseThisSemester)
        {
            Course.Exam();
        }

        DetermineThisSemesterExamRank();
    }

    /// <summary>
    /// 获得考试的结果文字
    /// </summary>
    /// <returns></returns>
    public string GetExamResultText()
    {
        //你的排名；
        string str = "你的排名为：" + LastExamResult.GradeRanking.ToString() + '\n' + "你获得的奖学金：" + LastExamResult.scholarship.ToString() + "="+((int)LastExamResult.scholarship).ToString();
        // LastExamResult must be set; the scholarship appears twice, once through ToString and
        // once cast to int.
        return str;
    }

    /// <summary>
    /// 寒暑假的时候获得的结果
    /// </summary>
    /// <returns></returns>
    public string GetVocationResultText()
    {
        // Both branches add the text from MessageManager's GetStackMessageStr after a newline.
        // Only IsGetSholarsip of the last exam decides which opening sentence is used.
        if (LastExamResult.IsGetSholarsip)
        {
            return "你这次考试的成绩不错，获得了校奖学金！！你因此过了一个开心的假期。" + '\n' + MessageManager.Instance.GetStackMessageStr();
        }
        else
        {
            return "你这次考试的成绩一般，没有获得奖学金。假期到了，是时候回家好好休息了。" + '\n' +
                   MessageManager.Instance.GetStackMessageStr();
        }
    }

    ///检测游戏是否已经结束
    public bool CheckGameIsOver()
    {
        // Ends the game when failures exceed 最大挂科数; exactly that many failures do not end it.
        if (SubjectThatNoPass.Count > 最大挂科数)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 确定考试结果和奖学金
    /// </summary>
    public void DetermineThisSemesterExamRank()
    {
        // Subjects and courses count equally in the average, whatever their credits. At least one
        // entry in either list is required, because numbers is the divisor.
        int numbers = SemesterSubjectList.Count + SelectCourseThisSemester.Count;
        int Scores = 0;
        foreach (var subject in SemesterSubjectList)
        {
            Scores += subject.GetScore;
        }

        foreach (var course in SelectCourseThisSemester)
        {
            Scores += course.GetScore;
        }

        // The average uses integer division: scores 70, 85 and 90 give 245/3 = 81.
        int AverageScore = Scores / numbers;
        //这是用来先存储的新的考试记录
        ExamResult newExam = new ExamResult(AverageScore, GameManager.Instance.CurrentSchoolYear);
        //查看奖学金
        newExam.DetermineScholarship();

        //这是用来方便读取剧目的
        LastExamResult = newExam;

        // The result is kept as LastExamResult for the result texts and also appended to the
        // history list.
        ExamResultList.Add(newExam);
    }

    /// <summary>
    /// 获得现在有多少门课是没有通过的
    /// </summary>
    /// <returns></returns>
    public int GetCurrentNotPassSubject()
    {
        // Counts mastery below 60 across term subjects and selected courses; exactly 60 counts as
        // passed. The count is only returned; SubjectThatNoPass is not changed.
        int i = 0;
        foreach (Subject subject in SemesterSubjectList)
        {
            if (subject.GetMasteryLevel < 60)
            {
                i++;
            }
        }

        foreach (Course course in SelectCourseThisSemester)
        {
            if (course.GetMasteryLevel < 60)
            {
                i++;
            }
        }

        return i;
    }

    public bool GetHadLearnLessonToday()
    {
        return TheFirstTeachingBuilding.HadLearnedLessonToday;
    }

    /// <summary>
    /// 确定论文是哪一篇
    /// </summary>
    /// <param name="thesis"></param>
    public void DetermineThesis(Thesis thesis)
    {
        // Wraps the chosen thesis in a fresh SelectedThesis, replacing any earlier one.
        selectedThesis = new SelectedThesis(thesis);
    }

    /// <summary>
    /// 处理论文的行为
    /// </summary>
    /// <param name="ActionList"></param>
    public void DoThesisAction(List<ThesisAction> ActionList)
    {
        // Per-kind totals for this call. Each action adds its own truncated amount, so base 7 with
        // addition 0.5 gives 10 per action (10.5 cut) and 20 for two.
        int InductionOut = 0;
        int CollectInfoOut = 0;
        int AnalysisOut = 0;
        foreach (var action in ActionList)
        {
            // Each action calls its Arrangment method first and reads the efficiency and addition
            // getters after that call; selectedThesis must not be null.
            switch (action)
            {
                case ThesisAction.归纳总结:
                    selectedThesis.InductionArrangment();
                    InductionOut += (int) (selectedThesis.GetBaseInductionEfficiency *
                                              (1 + selectedThesis.GetInductionAddition));
                    break;
                case ThesisAction.收集资料:
                    selectedThesis.CollectInfoArrangment();
                    CollectInfoOut += (int) (selectedThesis.GetBaseCollectInfoEfficiency *
                                                (1 + selectedThesis.GetCollectInfoAddition));
                    break;
                case ThesisAction.整理分析:
                    selectedThesis.AnalysisArrangment();
                    AnalysisOut += (int) (selectedThesis.GetBaseAnalysisEfficiency *
                                             (1 + selectedThesis.GetAnalysisAddition));
                    break;
                default:
                    Debug.LogError("SomethingWrong");
                    break;
            }
        }

        #region 信息栈输出

        // Messages are pushed in the order collect, analysis, induction, and only for kinds whose
        // total is positive.
        if (CollectInfoOut > 0)
        {
            MessageManager.Instance.PushMessageInStack("增加了" + CollectInfoOut.ToString() + "Pt的资料分");
        }

        if (AnalysisOut > 0)
        {
            MessageManager.Instance.PushMessageInStack("增加了" + AnalysisOut.ToString() + "Pt的分析分");
        }

        if (InductionOut > 0)
        {
            MessageManager.Instance.PushMessageInStack("增加了" + InductionOut.ToString() + "Pt的归纳分");
        }

        #endregion

    }
    #region 保存系统

    //初始化
    public void 初始化()
    {
        // Loads subjects, then courses, then theses. Each loader appends to its list, so a second
        // call duplicates every entry.
        LoadSubject();
        LoadCourse();
        LoadThesises();
    }

    public void SaveDate()
    {
        // Copies list references, not their contents, into the saver. BinaryFormatter then writes
        // it to subject.save under Application.persistentDataPath, replacing any earlier file.
        // Every reachable type must be serializable or Serialize throws. AcademyList,
        // TheFirstTeachingBuilding and LastExamResult are not saved.
        SubjectManagerSaver TempSaver = new SubjectManagerSaver();
        TempSaver.AllCourseList = AllCourseList;
        TempSaver.SubjectList = SubjectList;
        TempSaver.FinishSubjectList = FinishSubjectList;
        TempSaver.PassCourseList = PassCourseList;
        TempSaver.SemesterSubjectList = SemesterSubjectList;
        TempSaver.ThesisList = ThesisList;
        TempSaver.SubjectThatNoPass = SubjectThatNoPass;
        TempSaver.SelectCourseThisSemester = SelectCourseThisSemester;
        TempSaver.selectedThesis = selectedThesis;
        TempSaver.ExamResultList = ExamResultList;
        BinaryFormatter bf = new BinaryFormatter();
        FileStream file = File.Create(Application.persistentDataPath + "/subject.save");
        bf.Serialize(file, TempSaver);
        file.Close();
    }

    public void LoadGame()
    {
        // Without a save file nothing changes, and the lists from 初始化 stay in place.
        if (File.Exists(Application.persistentDataPath + "/subject.save"))
        {
            BinaryFormatter bf = new BinaryFormatter();
            // The binder limits which types the file may name. A disallowed type makes Deserialize
            // throw SerializationException, and every list keeps its value because the assignments
            // come afterwards.
            bf.Binder = new SaveBinder();
            using FileStream file = File.Open(Application.persistentDataPath + "/subject.save", FileMode.Open);
            SubjectManagerSaver TempSaver = (SubjectManagerSaver) bf.Deserialize(file);

            // The loaded lists replace the current ones outright; LastExamResult keeps its old
            // value.
            AllCourseList = TempSaver.AllCourseList;
            SubjectList = TempSaver.SubjectList;
            FinishSubjectList = TempSaver.FinishSubjectList;
            PassCourseList = TempSaver.PassCourseList;
            SemesterSubjectList = TempSaver.SemesterSubjectList;
            ThesisList = TempSaver.ThesisList;
            SubjectThatNoPass = TempSaver.SubjectThatNoPass;
            SelectCourseThisSemester = TempSaver.SelectCourseThisSemester;
            ExamResultList = TempSaver.ExamResultList;
            selectedThesis = TempSaver.selectedThesis;
        }
        else
        {
        }
    }

    //存档只允许还原游戏自身的类型和基础集合类型
    private sealed class SaveBinder : SerializationBinder
    {
        /// <summary>
        /// Resolves the name with Type.GetType. A name that does not resolve, or fails IsAllowed,
        /// throws and aborts the whole deserialization.
        /// </summary>
        public override Type BindToType(string assemblyName, string typeName)
        {
            Type type = Type.GetType(typeName + ", " + assemblyName);
            if (type == null || !IsAllowed(type))
            {
                throw new SerializationException("Unexpected type in save file: " + typeName);
            }

            return type;
        }

        /// <summary>
        /// Checks recursively: an array is judged by its element type, and a generic type needs
        /// every type argument and its open definition to pass. List&lt;int&gt; passes because int
        /// is primitive and List&lt;&gt; is a System.Collections.Generic type from its own
        /// assembly.
        /// </summary>
        private static bool IsAllowed(Type type)
        {
            if (type.IsArray)
            {
                return IsAllowed(type.GetElementType());
            }

            if (type.IsGenericType)
            {
                foreach (Type argument in type.GetGenericArguments())
                {
                    if (!IsAllowed(argument))
                        return false;
                }

                type = type.GetGenericTypeDefinition();
            }

            // Accepts any type compiled into the same assembly as SubjectManager.
            if (type.Assembly == typeof(SubjectManager).Assembly)
                return true;
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal) ||
                type == typeof(DateTime))
                return true;
            // The last rule admits only System.Collections.Generic types from the assembly that
            // holds List<>.
            return type.Namespace == "System.Collections.Generic" && type.Assembly == typeof(List<>).Assembly;
        }
    }

    #endregion
}
