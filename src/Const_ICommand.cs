/// <summary>
/// Command codes sent with each message. They must match the server's values and stay unique. Codes
/// are grouped by feature in blocks of a thousand, and chat uses the 99000 block. Being const, the
/// values are copied into callers at compile time, so changing one needs every user rebuilt.
/// </summary>
public class Const_ICommand
{
    #region 任务请求码

    /// <summary>
    /// 请求服务器时间
    /// </summary>
    public const int GetServerTime = 998;

    /// <summary>
    /// 获取服务器列表
    /// </summary>
    public const int GetServerlist = 999;

    /// <summary>
    /// 用户注册
    /// </summary>
    public const int UserRegister = 1000;

    /// <summary>
    /// 用户登陆
    /// </summary>
    public const int UserLogin = 1001;

    /// <summary>
    /// 创建角色
    /// </summary>
    public const int CreateRole = 1002;

    /// <summary>
    /// 角色进入游戏
    /// </summary>
    public const int RoleEnterGame = 1003;

    /// <summary>
    /// 玩家属性
    /// </summary>
    public const int PlayerStat = 1004;
    /// <summary>
    /// 点金手
    /// </summary>
    public const int JiXun = 1005;
    /// <summary>
    /// 改名字
    /// </summary>
    public const int ChangeNickname = 1006;
    /// <summary>
    /// 扫荡副本
    /// </summary>
    public const int Challenge = 3001;

    /// <summary>
    /// 上传战斗结果
    /// </summary>
    public const int MatchResult = 3002;

    /// <summary>
    /// 获取武将
    /// </summary>
    public const int GetHeroList = 4001;

    /// <summary>
    /// 武将升级
    /// </summary>
    public const int HeroLvUp = 4002;

    /// <summary>
    /// 保存阵型
    /// </summary>
    public const int SaveFormation = 4003;
    /// <summary>
    /// 获取武将突破信息
    /// </summary>
    public const int GetTupoInfo = 4005;
    /// <summary>
    /// 武将突破
    /// </summary>
    public const int HeroTupo = 4006;
    /// <summary>
    /// 获取洗练信息
    /// </summary>
    public const int GetSmeltInfo = 4007;
    /// <summary>
    /// 武将洗练
    /// </summary>
    public const int SmeltSP = 4008;

  
    
    /// <summary>
    /// 获取邮箱信息
    /// </summary>
    public const int GetMails = 5001;

    /// <summary>
    /// 阅读邮箱信息
    /// </summary>
    public const int ReadMail = 5003;

    /// <summary>
    /// 删除邮箱信息
    /// </summary>
    public const int DeleteMail = 5004;

    /// <summary>
    /// 领取邮件物品
    /// </summary>
    public const int LQMailItem = 5005;

    /// <summary>
    /// 获取任务信息
    /// </summary>
    public const int GetTask = 8001;

    /// <summary>
    /// 刷新任务
    /// </summary>
    public const int RefreshAllTask = 8002;

    /// <summary>
    /// 开始任务
    /// </summary>
    public const int StartTask = 8003;

    /// <summary>
    /// 结束任务
    /// </summary>
    public const int EndTask = 8004;

    /// <summary>
    /// 领取任务
    /// </summary>
    public const int GetTaskAward = 8005;


    /// <summary>
    /// 获取天赋信息
    /// </summary>
    public const int GetFameInfo = 9001;

    /// <summary>
    /// 合成武将
    /// </summary>
    public const int CompoundHero = 9002;

    /// <summary>
    /// 9003 follows CompoundHero in the 9000 block.
    /// </summary>
    public const int GetMyFameInfo = 9003;

    /// <summary>
    /// 获取武将关系表
    /// </summary>
    public const int GetRelationTempList = 10001;

    /// <summary>
    /// 获取已研究关系
    /// </summary>
    public const int GetRelationStudy = 10002;

    /// <summary>
    /// 开始研究关系
    /// </summary>
    public const int BeginRelationStudy = 10003;

    /// <summary>
    /// 获取研究结果
    /// </summary>
    public const int GetRelationResult = 10004;

    /// <summary>
    /// 获取竞技场信息
    /// </summary>
    public const int GetArenaInfo = 11001;

    /// <summary>
    /// 获取对手信息
    /// </summary>
    public const int GetOpInfo = 11002;

    /// <summary>
    /// 开始匹配
    /// </summary>
    public const int GetPvpMatchInfo = 11003;

    /// <summary>
    /// 上传竞技场战斗结果
    /// </summary>
    public const int PvpMatchResult = 11004;

    /// <summary>
    /// 获取竞技场排名榜
    /// </summary>
    public const int GetRankList = 11005;

    /// <summary>
    /// 领取竞技场排名奖励
    /// </summary>
    public const int GetJJCRwd = 11006;

    /// <summary>
    /// Chat-server codes use the 99000 block, apart from the game codes.
    /// </summary>
    public const int LoginChatServer = 99001;

    /// <summary>
    /// ReciveChatMsg goes with Data_ChatMsg_R, and SendChatMsg with Data_SendChatMsg.
    /// </summary>
    public const int ReciveChatMsg = 99002;
    public const int SendChatMsg = 99003;

    /// <summary>
    /// 修改聊天名称
    /// </summary>
    public const int ChangeChatName = 99004;

    /// <summary>
    /// 获取商城商品列表
    /// </summary>
    public const int GetShopInfo = 12001;
    /// <summary>
    /// 购买商品
    /// </summary>
    public const int BuyShopSp = 12002;
    /// <summary>
    /// 刷新商品
    /// </summary>
    public const int RefreshShopSp = 12003;

    /// <summary>
    /// 获取活动
    /// </summary>
    public const int GetActivities = 13001;
    /// <summary>
    /// 获取签到
    /// </summary>
    public const int GetSignInfo = 14001;
    /// <summary>
    /// 签到
    /// </summary>
    public const int SignUp = 14002; 
    #endregion
}
