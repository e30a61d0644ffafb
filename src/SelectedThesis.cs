/*
 * Tracks progress on one chosen thesis. Each of the three arrangement methods counts its own uses
 * and turns that count into a proficiency bonus. It then adds base efficiency times (1 + bonus) to
 * a running point total. The three kinds never share counts or bonuses.
 */
using System;

/// <summary>
/// 选定的论文：每种安排做得越多越熟练，论文分由每次安排的产出累加
/// </summary>
[Serializable]
public class SelectedThesis
{
    //每次熟练带来的加成
    private const float AdditionPerTime = 0.05f;

    private Thesis thesis;

    private int inductionTimes;
    private int collectInfoTimes;
    private int analysisTimes;

    private float baseInductionEfficiency = 10f;
    private float baseCollectInfoEfficiency = 10f;
    private float baseAnalysisEfficiency = 10f;

    private float inductionAddition;
    private float collectInfoAddition;
    private float analysisAddition;

    private float thesisPoint;

    public SelectedThesis(Thesis thesis)
    {
        this.thesis = thesis;
    }

    public Thesis GetThesis { get { return thesis; } }
    public float GetBaseInductionEfficiency { get { return baseInductionEfficiency; } }
    public float GetBaseCollectInfoEfficiency { get { return baseCollectInfoEfficiency; } }
    public float GetBaseAnalysisEfficiency { get { return baseAnalysisEfficiency; } }
    public float GetInductionAddition { get { return inductionAddition; } }
    public float GetCollectInfoAddition { get { return collectInfoAddition; } }
    public float GetAnalysisAddition { get { return analysisAddition; } }
    public float GetThesisPoint { get { return thesisPoint; } }

    public void InductionArrangment()
    {
        inductionTimes++;
        // The bonus is recomputed from the count rather than added to, so the third induction
        // gives 3 × 0.05 = 0.15.
        inductionAddition = inductionTimes * AdditionPerTime;
        // The count already includes this call, so the first induction adds 10 × 1.05 = 10.5 and
        // the second adds 11, for 21.5 in total.
        thesisPoint += baseInductionEfficiency * (1 + inductionAddition);
    }

    public void CollectInfoArrangment()
    {
        collectInfoTimes++;
        collectInfoAddition = collectInfoTimes * AdditionPerTime;
        thesisPoint += baseCollectInfoEfficiency * (1 + collectInfoAddition);
    }

    public void AnalysisArrangment()
    {
        analysisTimes++;
        analysisAddition = analysisTimes * AdditionPerTime;
        thesisPoint += baseAnalysisEfficiency * (1 + analysisAddition);
    }
}
