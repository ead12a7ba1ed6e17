//taskInfo对象
public class TaskJson
{
    public int id { get; set; }
    public string heroname { get; set; }
    public string taskname { get; set; }
    public string description { get; set; }
    /// <summary>
    /// time and cd are plain ints; this type fixes no unit for them.
    /// </summary>
    public int time { get; set; }
    public int heroid { get; set; }
    /// <summary>
    /// isstart and ismeet are ints, not bools.
    /// </summary>
    public int isstart { get; set; }
    public int cd { get; set; }
    public int fragment { get; set; }
    public int ismeet { get; set; }
}
