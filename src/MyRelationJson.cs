/// <summary>
/// heroids is an int array; num is stored separately from its length.
/// </summary>
public class MyRelationJson
{ 
    public int id { get; set; }
    public int tid { get; set; }
    public int[] heroids { get; set; }
    public int num { get; set; }
}
