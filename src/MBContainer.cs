/// <summary>
/// Entry of MapLogic's MB list, which MapLogic only holds and clears.
/// </summary>
[System.Serializable]
public class MBContainer
{
}
