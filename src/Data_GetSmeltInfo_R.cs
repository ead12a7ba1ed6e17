/// <summary>
/// Envelope of result, message and data; data holds a herosplist array whose fields match
/// Data_SmeltSP_R.herosplist, though the two are separate nested types.
/// </summary>
public class Data_GetSmeltInfo_R:Data_Base
{
    public bool result { get; set; }
    public string message { get; set; }
    public Data data { get; set; }
    public class Data
    { 
        public herosplist[] herosplist { get; set; }
    }

    public class herosplist
    {
        public int tid { get; set; }
        public int fnum { get; set; }
        public string hname { get; set; }
    }
}
