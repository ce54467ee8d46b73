/// <summary>
/// Pairs a full name with an integer score, a transfer flag and a byte NameCompareScore.
/// </summary>
public class PersonScore
{
    public string FullName { get; set; }
    public int Score { get; set; }
    public bool IsTransfered { get; set; }
    public byte NameCompareScore { get; set; }
}
