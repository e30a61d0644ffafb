/*
 * Built from an average score. The constructor derives the ranking, and DetermineScholarship has
 * to run afterwards to set the scholarship and its flag.
 */
using System;

/// <summary>
/// 一次期末考试的结果：平均分、排名和奖学金
/// </summary>
[Serializable]
public class ExamResult
{
    private int averageScore;
    private SchoolYear year;
    private int gradeRanking;
    private Scholarship theScholarship;
    private bool isGetSholarsip;

    /// <summary>
    /// Ranking example: 85 to 89 give 1 + 1 = 2, 80 to 84 give 3, and 75 to 79 give 4.
    /// </summary>
    public ExamResult(int averageScore, SchoolYear year)
    {
        this.averageScore = averageScore;
        this.year = year;
        //平均分每低5分排名往后一名，90分以上第一名
        gradeRanking = averageScore >= 90 ? 1 : 1 + (90 - averageScore + 4) / 5;
    }

    public int GradeRanking { get { return gradeRanking; } }
    public Scholarship scholarship { get { return theScholarship; } }
    public bool IsGetSholarsip { get { return isGetSholarsip; } }

    //前三名有奖学金
    public void DetermineScholarship()
    {
        switch (gradeRanking)
        {
            case 1:
                theScholarship = Scholarship.一等奖学金;
                break;
            case 2:
                theScholarship = Scholarship.二等奖学金;
                break;
            case 3:
                theScholarship = Scholarship.三等奖学金;
                break;
            default:
                theScholarship = Scholarship.无;
                break;
        }
        // Until this runs, the flag stays false.
        isGetSholarsip = theScholarship != Scholarship.无;
    }
}
