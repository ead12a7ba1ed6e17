//网将突破返回
public class Data_HeroTupo_R : Data_Base
{
    public bool result { get; set; }
    public string message { get; set; }
    public Data data { get; set; }

    /// <summary>
    /// Empty payload; only result and message carry information.
    /// </summary>
    public class Data
    { 
    
    }
}
