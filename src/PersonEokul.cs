/*
 * Holds one person found through Selenium: the name element and its text, the number, a transfer
 * flag and the score input elements. ScoreIndex starts at 999.
 */
using OpenQA.Selenium;
using System.Collections.Generic;

public class PersonEokul
{
    public IWebElement FullNameElement { get; set; }
    public string FullName { get; set; }
    public string Number { get; set; }
    public bool IsTransfered { get; set; }
    public List<IWebElement> InputScores { get; set; }
    public int? ScoreIndex = 999;
}
