/// <summary>
/// A plain data holder with two public, settable integer properties, id and heroid, and no
/// behaviour.
/// </summary>
public class Rjson {
	public int id{ get; set; }
	public int heroid{ get; set; }
};
