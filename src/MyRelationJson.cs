public class MyRelationJson
{ 
    public int id { get; set; }
    public int tid { get; set; }
    /// <summary>
    /// heroids is an array, and num is a separate field beside it.
    /// </summary>
    public int[] heroids { get; set; }
    public int num { get; set; }
}
