/// <summary>
/// 点金手 返回
/// </summary>
public class Data_JiXun_R : Data_Base
{
    public bool result { get; set; }
    public string message { get; set; }
    public Data data { get; set; }

    public class Data
    {
        /// <summary>
        /// Typed as string, not int, so callers must parse it before doing any arithmetic.
        /// </summary>
        public string jxgold { get; set; }//当前暴击增益
    }
}
