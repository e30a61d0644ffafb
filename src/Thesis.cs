/*
 * Holds one thesis topic's title, abstract and keywords, fixed by the constructor and exposed
 * read-only; ThesisDefense builds its answer choices from these three strings.
 */
using System;

/// <summary>
/// 一篇可选的毕业论文题目
/// </summary>
[Serializable]
public class Thesis
{
    private string thesisTitle;
    private string thesisAbstract;
    private string thesisKeyWords;

    public Thesis(string title, string abstractText, string keyWords)
    {
        thesisTitle = title;
        thesisAbstract = abstractText;
        thesisKeyWords = keyWords;
    }

    public string ThesisTitle { get { return thesisTitle; } }
    public string ThesisAbstract { get { return thesisAbstract; } }
    public string ThesisKeyWords { get { return thesisKeyWords; } }
}
