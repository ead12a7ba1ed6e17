/*
 * Holds a mail's fields, with its attached items as a List of nested itemids records.
 */
using System.Collections.Generic;

public class MailJson
{
    public int id { get; set; }
    public string title { get; set; }
    public int isReaded { get; set; }
    public string sendTime { get; set; }
    public string content { get; set; }
    public int gold { get; set; }
    public int jjcgold { get; set; }
    public int smeltnum { get; set; }
    /// <summary>
    /// A List rather than an array, unlike the other records' collections; it stays null until
    /// assigned, since it has no initializer.
    /// </summary>
    public List<itemids> litemids { get; set; }
    /// <summary>
    /// islingqu and isReaded are ints, not bools.
    /// </summary>
    public int islingqu { get; set; }
    public class itemids { 
        public int itemtempid { get; set; }
        public int compoundid { get; set; }
        public int count { get; set; }    
    }
}
