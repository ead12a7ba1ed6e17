/*
 * A single scene object, reachable as Globals.It, starts the client, owns its manager components
 * and opens and closes the game's screens and popups. Awake registers the instance. Start picks
 * the bundle folder from the language and runs _DoStart, which a frame later finds or creates the
 * manager children, initialises BundleMgr, then creates LanguageMgr and loads the server-selection
 * view. Most views load asynchronously through BundleMgr.CreateObject with a handler that
 * instantiates the prefab, caches its component in a field and often calls show; the matching
 * Destory method destroys it and clears the field so the next Show call loads it again. Outgoing
 * messages are turned into JSON, framed by MessageParse and sent over the game or chat connection.
 */
using UnityEngine;
using System.Collections;
using System.Text;

#region Globals enum
/// <summary>
/// Bundle group passed as the first argument to BundleMgr.CreateObject; this class only asks for
/// View (screens and popups) and Common (the waiting overlay).
/// </summary>
public enum kResource
{
	Game,
	Map,
	Role,
	Monster,
    Effect,
    View,
    Common,
    Item,
    Map2,
    Config
}

/// <summary>
/// Chosen in the inspector through klanguage; Start turns it into the bundle folder name.
/// </summary>
public enum kLanguage
{
    Chinese,
    English,
}
#endregion

#region Globals class
public class Globals : MonoBehaviour
{
    public static readonly string      VERSION             = "V1.0";
    public static readonly string      BUNDLEVERSION       = "20140901";
    /// <summary>
    /// Passed as the version argument to MessageParse.Parse in both SendMsg and SendChatMsg, so
    /// game and chat frames carry the same value.
    /// </summary>
    public static readonly int       SERVERVERSION       = 0;

	/// <summary>
	/// Assigned in Awake. Many methods below go through It rather than this; both refer to the same
	/// object once Awake has run.
	/// </summary>
	public static Globals       It = null;

	/// <summary>
	/// The manager fields stay null until _DoStart calls _CreateLinks, so the properties that read
	/// them, such as Connected, cannot be used before then.
	/// </summary>
	private NetMgr				m_NetMgr    = null;
    private ChatNetMgr          m_ChatNetMgr = null;
	private ProtocolMgr			m_ProtocolMgr = null;
	private LanguageMgr			m_LanguageMgr = null;
	private BundleMgr			m_BundleMgr = null;
	private Player				m_MainPlayer = null;
    private XmlReader           m_XmlReader = null;

    /// <summary>
    /// When true, _DoStart does not load the server-selection view, so a scene can be tried without
    /// going through login.
    /// </summary>
    public bool                         bTestView;
    /// <summary>
    /// Only checked for null before loading the waiting overlay; the instance that is shown comes
    /// from the Common bundle, not from this reference.
    /// </summary>
    public GameObject                   waitingView;
    /// <summary>
    /// Read once in Start: Chinese sets m_sBundlePath to "Chinese", and English leaves it
    /// unchanged.
    /// </summary>
    public kLanguage                    klanguage;
    public string                       urlResource;
    /// <summary>
    /// Played as a loop once the server-selection view has been instantiated.
    /// </summary>
    public AudioClip                    bgAudio;

    /// <summary>
    /// Cached in Awake and used as the parent for every component that _CreateLink has to create.
    /// </summary>
    private Transform                   m_CacheTran;
    private string                      m_sBundlePath;
    /// <summary>
    /// In this class only Awake writes it, setting it to true; other code reads it through
    /// bUseLocalResources.
    /// </summary>
    private bool                        m_bUseLocalResources;
    /// <summary>
    /// Holds the overlay instantiated by _ShowWaiting or _ShowWaitingImmediate; HideWaiting
    /// destroys it.
    /// </summary>
    private GameObject                  m_WaitingView;      
    private SuccessView                 m_SuccessView;
    private MaskView                    m_MaskView;
    
    /// <summary>
    /// Each view field caches the one instance loaded from the View bundle. Null means it is not
    /// loaded, and a Show call then starts a load; the Destory methods destroy the object and set
    /// the field back to null.
    /// </summary>
    private XuanFuView                  m_XuanFuView;
    private DengluView                  m_DengluView;
    private MainView                    m_MainView;
    private MailView                    m_MailView;
    private TrainingView                m_TrainingView;
    private FormationView               m_FormationView;
    private LoadingView                 	m_LoadingView;
    private MessageBoxView              m_MessageBoxView;
    private AlertBoxView                m_AlertBoxView;
    private CreateRoleView              m_CreateRoleView;
    private MatchView                   m_MatchView ;
    private PvpMatchView                m_PvpMatchView;
    private TaskView                    m_TaskView;
    private FameView                    m_FameView;
    private RelationView                m_RelationView;
    private ArenaView                   m_ArenaView;
    private JixunView                   m_JixunView;
    private ShopView                    m_ShopView;
    private VipInfoView                 m_VipInfoView;
    private ActivityView                m_ActivityView;
    private SignView                    m_SignView;
    private GuideView                   m_GuideView;
    private SmeltView                   m_SmeltView;
 
	public NetMgr NetManager
	{
		get{ return m_NetMgr; }
	}
    public ChatNetMgr ChatNetManager
    {
        get { return m_ChatNetMgr; }
    }

	public ProtocolMgr ProtocolMgr
	{
		get{ return m_ProtocolMgr; }
	}
	
	public LanguageMgr LanguageMgr
	{
		get{ return m_LanguageMgr; }
	}

	public BundleMgr BundleMgr
	{
		get{ return m_BundleMgr; }
	}

    public Player MainPlayer
	{
		get{ return m_MainPlayer; }
	}

    public XmlReader xmlreader
    {
        get { return m_XmlReader; }
    }

    public bool bUseLocalResources
    {
        get { return m_bUseLocalResources; }
    }

    public string sBundlePath
    {
        get { return m_sBundlePath; }
    }

    /// <summary>
    /// Forwards to the game connection; NetManager is null until _DoStart has run, so this must not
    /// be read earlier.
    /// </summary>
    public bool Connected
    {
        get
        {
            return NetManager.Connected;
        }
    }

    /// <summary>
    /// Same as Connected but for the chat connection held by ChatNetManager.
    /// </summary>
    public bool ChatConnected
    {
        get
        {
            return ChatNetManager.Connected;
        }
    }

    #region Unity callback
    /// <summary>
    /// Runs before Start, so It is set by the time the scene's Start methods run. It also keeps the
    /// screen awake and caps rendering at 40 frames per second.
    /// </summary>
    void Awake()
	{
		It = this;
        m_CacheTran = transform;
        m_bUseLocalResources = true;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Application.targetFrameRate = 40;
	}

	// Use this for initialization
	void Start()
	{
        // Only the Chinese case assigns a bundle folder; an English setting leaves m_sBundlePath
        // at its default.
        switch (klanguage)
        {
            case kLanguage.Chinese:
                {
                    m_sBundlePath = "Chinese";
                }break;
            case kLanguage.English:
                {
                    
                } break;
        }
		// Started by name so it runs as a coroutine on this object; the setup work happens inside
		// it, not here.
		StartCoroutine("_DoStart");
	}

	/// <summary>
	/// Closes both connections when this object goes away. The null checks cover the case where it
	/// is destroyed before _DoStart created the managers.
	/// </summary>
	void OnDestroy()
	{
        Debug.Log("destory");
        if (NetManager != null)
            NetManager.Close(); 
        if (ChatNetManager != null)
            ChatNetManager.Close();
	}
    #endregion

    #region Load
    /// <summary>
    /// Finds or creates the managers needed before bundles can be read, including BundleMgr, which
    /// _DoStart initialises next.
    /// </summary>
    private void _LoadLinkBeforeLoad()
	{
		m_NetMgr        = _CreateLink<NetMgr>();
        m_ChatNetMgr    = _CreateLink<ChatNetMgr>();
		m_ProtocolMgr   = _CreateLink<ProtocolMgr>();
		m_BundleMgr     = _CreateLink<BundleMgr>();
        m_MainPlayer    = _CreateLink<Player>();
        m_XmlReader     = _CreateLink<XmlReader>();
	}

    /// <summary>
    /// Kept separate so that LanguageMgr is found or created only after BundleMgr.DoInit has
    /// returned.
    /// </summary>
    private void _LoadLinkAfterLoad()
    {
        m_LanguageMgr = _CreateLink<LanguageMgr>();
    }

	/// <summary>
	/// Returns an existing component of type T from this object or its children; otherwise creates
	/// a child GameObject named after the type and adds T to it. Repeat calls for a type already
	/// present return that component instead of adding another.
	/// </summary>
	private T _CreateLink<T>() where T : Component
	{
		// GetComponentInChildren also searches this GameObject itself, and by default it skips
		// inactive children.
		T comp = GetComponentInChildren<T>();
		if(comp == null)
		{
			// For example, _CreateLink<NetMgr>() with no NetMgr present creates a child called
			// "NetMgr".
			GameObject go = new GameObject(typeof(T).Name);
			comp = go.AddComponent<T>();
			// Parenting the new object under this one ties its lifetime to Globals, so it is
			// destroyed along with it.
			go.transform.parent = m_CacheTran;
		}

		return comp;
	}

	/// <summary>
	/// Runs the startup steps in a fixed order: managers first, then bundle initialisation, then
	/// the language manager, and finally the login view unless bTestView is set.
	/// </summary>
	private IEnumerator _DoStart()
	{
        // Waits one frame before the first step, so setup runs after this first Start call.
        yield return 0;
            _LoadLinkBeforeLoad();
        
            // Must come after _LoadLinkBeforeLoad, because BundleMgr is null until that call fills
            // m_BundleMgr.
            BundleMgr.DoInit();

            _LoadLinkAfterLoad();
        
        if (!bTestView)
        StartCoroutine("_CreateLoginView");
	}

    /// <summary>
    /// Loads and instantiates the server-selection view from the View bundle. A waiting overlay is
    /// requested while it loads and removed in the handler.
    /// </summary>
    private IEnumerator _CreateLoginView()
    {
        yield return null;
        // The handler runs when the load finishes. It caches the view's component and starts the
        // background loop only if an asset arrived.
        System.Action<Object> handler = (asset) =>
        {
            if (asset != null)
            {
                GameObject loginView = Object.Instantiate(asset) as GameObject;
                m_XuanFuView = loginView.GetComponent<XuanFuView>();

                AudioManager.PlayLoopSound(bgAudio);
            }

            // Outside the null check, so the overlay is cleared even when no asset is delivered.
            HideWaiting();
        };

        // Requested before the load starts. Because _ShowWaiting waits one second, a load that
        // finishes sooner never shows the overlay.
        ShowWaiting();
        StartCoroutine(BundleMgr.CreateObject(kResource.View, "XuanFuView", "XuanFuView", handler));
    }

    /// <summary>
    /// Loads the progress screen, following the same waiting-overlay pattern as the login view.
    /// </summary>
    private void _CreateLoadingView()
    {
        System.Action<Object> handler = (asset) =>
        {
            if (asset != null)
            {
                GameObject go = Object.Instantiate(asset) as GameObject;              
                // It is this same instance, so this sets m_LoadingView.
                It.m_LoadingView = go.GetComponent<LoadingView>();
            }

            HideWaiting();
        };

        ShowWaiting();
        StartCoroutine(BundleMgr.CreateObject(kResource.View, "LoadingView", "LoadingView", handler));
    }

    /// <summary>
    /// The first call only starts the load and drops its progress value. Later calls show the view
    /// and update it. For example, ShowLoad(0.3f) before the view exists starts the load and
    /// displays nothing; ShowLoad(0.5f) after it has loaded shows the view at 0.5.
    /// </summary>
    public void ShowLoad(float progress)
	{
		if(m_LoadingView == null)
		{
			_CreateLoadingView();
			return;
		}

		m_LoadingView.ShowView();
		m_LoadingView.progress = progress;
	}

	/// <summary>
	/// Hides the loading view without destroying it, so the next ShowLoad can reuse it. It does
	/// nothing if the view was never loaded.
	/// </summary>
	public void HidLoad()
	{
		if (m_LoadingView != null)
		{
			m_LoadingView.HidView();
		}
	}
    #endregion

    #region View
    /// <summary>
    /// Starts the delayed overlay by name so HideWaiting can stop it by the same name.
    /// </summary>
    public void ShowWaiting()
    {
        StartCoroutine("_ShowWaiting");
    }

    /// <summary>
    /// Same as ShowWaiting, but the overlay load starts after one frame instead of one second.
    /// </summary>
    public void ShowWaitingImmediate()
    {
        StartCoroutine("_ShowWaitingImmediate");
    }

    /// <summary>
    /// Cancels any overlay still waiting to start and destroys one that already exists. It is safe
    /// to call when nothing is showing.
    /// </summary>
    public void HideWaiting()
    {
        // StopCoroutine with a string stops only coroutines that were started with that same
        // string, which is why both Show methods start theirs by name.
        StopCoroutine("_ShowWaiting");   
        StopCoroutine("_ShowWaitingImmediate");

        if (m_WaitingView != null)
        {
            Object.DestroyObject(m_WaitingView);
        }
    }

    /// <summary>
    /// Waits one frame, then loads the overlay from the Common bundle unless one already exists or
    /// waitingView is unset.
    /// </summary>
    private IEnumerator _ShowWaitingImmediate()
    {
        yield return 0;

        // The m_WaitingView check stops a second overlay from being created when a previous one is
        // still alive.
        if (m_WaitingView == null && waitingView != null)
        {
            // waiting for coroutines
            System.Action<Object> handler = (asset) =>
            {
                if (asset != null)
                {
                    m_WaitingView = Object.Instantiate(asset) as GameObject;
                }
            };

            StartCoroutine(BundleMgr.CreateObject(kResource.Common, "WaitingView", "WaitingView", handler));
        }
    }

    /// <summary>
    /// The one-second wait means that if HideWaiting runs first, for example 0.4 s after
    /// ShowWaiting, the coroutine is stopped here and no overlay is ever loaded.
    /// </summary>
    private IEnumerator _ShowWaiting()
    {
        yield return new WaitForSeconds(1.0f);

        if (m_WaitingView == null && waitingView != null)
        {
            // waiting for coroutines
            System.Action<Object> handler = (asset) =>
            {
                if (asset != null)
                {
                    m_WaitingView = Object.Instantiate(asset) as GameObject;
                }
            };

            StartCoroutine(BundleMgr.CreateObject(kResource.Common, "WaitingView", "WaitingView", handler));
        }
    }
    
    /// <summary>
    /// Looks up the message text by id through LanguageMgr, then shows it like the string overload.
    /// It therefore needs LanguageMgr, which _DoStart creates.
    /// </summary>
    public void ShowWarn(int iMsg, System.Action callback = null)
    {
        string strMsg = LanguageMgr.GetString(iMsg);
        ShowWarn(strMsg, callback);
    }

    /// <summary>
    /// Loads the message box only when none is held. While a box is held, further calls do nothing,
    /// until HideWarn clears the field.
    /// </summary>
    public void ShowWarn(string strMsg, System.Action callback = null)
    {
        if (m_MessageBoxView == null)
        {
            // waiting for coroutines
            System.Action<Object> handler = (asset) =>
            {
                if (asset != null)
                {
                    GameObject go = Object.Instantiate(asset) as GameObject;
                    m_MessageBoxView = go.GetComponent<MessageBoxView>();
                    // show can only be called inside the handler, because the component exists
                    // only after instantiation; strMsg and callback are captured by the lambda for
                    // that moment.
                    m_MessageBoxView.show(strMsg, callback);
                }
            };

            StartCoroutine(BundleMgr.CreateObject(kResource.View, "MessageBoxView", "MessageBoxView", handler));
        }
    }

    /// <summary>
    /// Destroys the box and clears the field so that the next ShowWarn loads a new one with its new
    /// text.
    /// </summary>
    public void HideWarn()
    {
        if (m_MessageBoxView != null)
        {
            Object.DestroyObject(m_MessageBoxView.gameObject);
            m_MessageBoxView = null;
        }
    }
    
    /// <summary>
    /// Same load-once pattern as ShowWarn, but for the alert box and with no id overload.
    /// </summary>
    public void ShowAlert(string strMsg, System.Action callback = null)
    {
        if (m_AlertBoxView == null)
        {
            // waiting for coroutines
            System.Action<Object> handler = (asset) =>
            {
                if (asset != null)
                {
                    GameObject go = Object.Instantiate(asset) as GameObject;
                    m_AlertBoxView = go.GetComponent<AlertBoxView>();
                    m_AlertBoxView.show(strMsg, callback);
                }
            };

            StartCoroutine(BundleMgr.CreateObject(kResource.View, "AlertBoxView", "AlertBoxView", handler));
        }
    }

    public void HideAlert()
    {
        if (m_AlertBoxView != null)
        {
            Object.DestroyObject(m_AlertBoxView.gameObject);
            m_AlertBoxView = null;
        }
    }


    /// <summary>
    /// Loads the success popup and passes the text to it. As with the other popups, a second call
    /// before HideSuccess has no effect.
    /// </summary>
    public void ShowSuccess(string strMsg)
    {
        if (m_SuccessView == null)
        {
            // waiting for coroutines
            System.Action<Object> handler = (asset) =>
            {
                if (asset != null)
                {
                    GameObject go = Object.Instantiate(asset) as GameObject;
                    m_SuccessView = go.GetComponent<SuccessView>();
                    m_SuccessView.show(strMsg);
                }
            };

            StartCoroutine(BundleMgr.CreateObject(kResource.View, "SuccessView", "SuccessView", handler));
        }
    }

    public void HideSuccess()
    {
        if (m_SuccessView != null)
        {
            Object.DestroyObject(m_SuccessView.gameObject);
            m_SuccessView = null;
        }
    }
    
    /// <summary>
    /// The mask has no show call; instantiating the prefab is all this does.
    /// </summary>
    public void ShowMask()
    {
        if (m_MaskView == null)
        {
            // waiting for coroutines
            System.Action<Object> handler = (asset) =>
            {
                if (asset != null)
                {
                    GameObject go = Object.Instantiate(asset) as GameObject;
                    m_MaskView = go.GetComponent<MaskView>();    
                }
            };

            StartCoroutine(BundleMgr.CreateObject(kResource.View, "MaskView", "MaskView", handler));
        }
    }
    
    public void HideMask()
    {
        if (m_MaskView != null)
        {
            Object.DestroyObject(m_MaskView.gameObject);
            m_MaskView = null;
        }
    }
    #endregion

    #region sendMsg
    /// <summary>
    /// Opens the game connection and leaves it to NetMgr to invoke callback.
    /// </summary>
    public void Connect(System.Action callback)
    {
        NetManager.Connect(callback);
    }

    /// <summary>
    /// A null message is ignored; otherwise only its body reaches ProtocolMgr for dispatch.
    /// </summary>
    public void ProcessMsg(MessageData info)
	{
		if(info == null)
		{
			return;
		}

        m_ProtocolMgr.Process(info.body);
	}

    /// <summary>
    /// Serialises data to JSON with LitJson, logs the command and payload, frames them, and sends
    /// the bytes on the game connection.
    /// </summary>
    public void SendMsg<T>(T data, int iCommand) where T : Data_Base
    {
        //并进行序列化Byte[]传送处理！(iCommand:指令id)
        string strJson      = LitJson.JsonMapper.ToJson(data);
        Debug.LogWarning(string.Format("::OnSend:{0},{1}", iCommand, strJson));
        // The frame combines SERVERVERSION, the command id and the JSON text; MessageParse builds
        // the byte layout.
        byte[] cSendBytes   = MessageParse.Parse(Globals.SERVERVERSION, iCommand, strJson);
        It.NetManager.Send(cSendBytes);
    }

    /// <summary>
    /// Logs the main character into the chat server. If chat is not connected, the login is passed
    /// as the connect callback; otherwise it is sent right away.
    /// </summary>
    public void connectChatServer()
    {
        System.Action callback = () =>
            {
                // Needs MainPlayer.proMain to already hold the character id, so it only makes
                // sense after role entry.
                Data_LoginChatServer data = new Data_LoginChatServer { id = Globals.It.MainPlayer.proMain.iCharacterId, placeId = 1000 };
                Globals.It.SendChatMsg(data, Const_ICommand.LoginChatServer);
            };
        if (!Globals.It.ChatConnected)
        {
            Globals.It.ChatConnect(callback);
        }
        else
        {
            callback();
        }
    }

    public void ChatConnect(System.Action callback)
    {
        ChatNetManager.Connect(callback);
    }

    /// <summary>
    /// Same serialisation and framing as SendMsg, but the bytes go out on the chat connection.
    /// </summary>
    public void SendChatMsg<T>(T data, int iCommand) where T : Data_Base
    {
        //并进行序列化Byte[]传送处理！(iCommand:指令id)
        string strJson = LitJson.JsonMapper.ToJson(data);
        Debug.LogWarning(string.Format("::OnSend:{0},{1}", iCommand, strJson));
        byte[] cSendBytes = MessageParse.Parse(Globals.SERVERVERSION, iCommand, strJson);
        Globals.It.ChatNetManager.Send(cSendBytes);
    }
    #endregion

    /// <summary>
    /// This and the next three forwarders act only while the server-selection view exists; calls
    /// made before it loads or after it is destroyed are dropped.
    /// </summary>
    public void ShowXuanFuView(Data_GetServerlist_R.Data data)
    {
        if (m_XuanFuView != null)
        {
            m_XuanFuView.show(data);
        }
    }
    public void setServerList(int num,int count)
    {
        if (m_XuanFuView != null)
        {
            m_XuanFuView.setservers(num, count);
        }
    }

    public void setChoosenServer(Data_GetServerlist_R.serverlist sinfo)
    {
        if (m_XuanFuView != null)
        {
            m_XuanFuView.setChoosenServer(sinfo);
        }
    }
    public void closeChooseServer()
    {
        if (m_XuanFuView != null)
        {
            m_XuanFuView.closeChooseServer();
        }
    }
    /// <summary>
    /// DestroyImmediate removes the object at once, so the field can be cleared in the same step;
    /// passing true also allows destroying asset objects.
    /// </summary>
    public void DestoryXuanFuView()
    {
        if (m_XuanFuView != null)
        {
            DestroyImmediate(m_XuanFuView.gameObject, true);
            m_XuanFuView = null;
        }
    }

    /// <summary>
    /// Loads the login view once; it has no show call, so the prefab is expected to appear as soon
    /// as it is instantiated.
    /// </summary>
    public void ShowDengluView()
    {
        if (m_DengluView == null)
        {
            System.Action<Object> handler = (asset) =>
            {
                if (asset != null)
                {
                    GameObject go = Object.Instantiate(asset) as GameObject;
                    m_DengluView = go.GetComponent<DengluView>();
                }
            };

            StartCoroutine(BundleMgr.CreateObject(kResource.View, "DengluView", "DengluView", handler));
        }
    }

    /// <summary>
    /// save runs before the object is destroyed, because the view cannot be reached afterwards.
    /// </summary>
    public void DestoryDengluView()
    {
        if (m_DengluView != null)
        {
            m_DengluView.save();
            DestroyImmediate(m_DengluView.gameObject, true);
            m_DengluView = null;
        }
    }

    /// <summary>
    /// Shows no view itself. It raises the waiting overlay and sends the enter-game request with
    /// the user id, connecting first if needed; the overlay stays up until a later HideWaiting,
    /// such as the one in ShowMainView.
    /// </summary>
    public void ShowEnterGameView()
    {
        System.Action callback = () =>
            {
                Data_RoleEnterGame data = new Data_RoleEnterGame { userId = MainPlayer.proMain.iUserID };
                It.SendMsg(data, Const_ICommand.RoleEnterGame);
            };
        It.ShowWaiting();
        if (!Connected)
        {
            Connect(callback);
        }
        else
        {
            callback();
        }
    }

    /// <summary>
    /// Loads the role-creation view once and shows it; repeat calls while it exists do nothing.
    /// </summary>
    public void ShowCreateRoleView()
    {
        if (m_CreateRoleView == null)
        {
            System.Action<Object> handler = (asset) =>
            {
                if (asset != null)
                {
                    GameObject go = Object.Instantiate(asset) as GameObject;
                    m_CreateRoleView = go.GetComponent<CreateRoleView>();
                    m_CreateRoleView.show();
                }
            };

            StartCoroutine(BundleMgr.CreateObject(kResource.View, "CreateRoleView", "CreateRoleView", handler));
        }
    }

    public void DestoryCreateRoleView()
    {
        if (m_CreateRoleView != null)
        {
            DestroyImmediate(m_CreateRoleView.gameObject, true);
            m_CreateRoleView = null;
        }
    }

    /// <summary>
    /// The first call loads the main view. Later calls either request fresh stats when the player
    /// data is flagged for refresh, or reactivate the view and refresh whichever child views
    /// currently exist.
    /// </summary>
    public void ShowMainView()
    {
        if (m_MainView == null)
        {
            System.Action<Object> handler = (asset) =>
            {
                if (asset != null)
                {
                    GameObject go = Object.Instantiate(asset) as GameObject;
                    m_MainView = go.GetComponent<MainView>();
                    // Closes any pending waiting overlay once the main view exists.
                    It.HideWaiting();
                }
            };

            StartCoroutine(BundleMgr.CreateObject(kResource.View, "MainView", "MainView", handler));
        }
        else
        {
            // In the refresh case this method only sends the PlayerStat request, and the view
            // itself is not reactivated here.
            if (MainPlayer.proMain.bNeedRefresh)
            {
                ShowWaiting();
                // onlinegold is always sent as 0 from this path.
                Data_PlayerStat data = new Data_PlayerStat { characterId = MainPlayer.proMain.iCharacterId, onlinegold = 0 };
                It.SendMsg(data, Const_ICommand.PlayerStat);
            }
            else
            {
                // Re-enables a view that HideView or SetActive(false) may have hidden, then brings
                // its open child panels up to date.
                m_MainView.gameObject.SetActive(true);
                m_MainView.RefreshPlayerStat();
                if(m_TrainingView != null)
                {
                    m_TrainingView.refresh();
                }
                if (m_FormationView != null)
                {
                    m_FormationView.show();
                }
                if (m_JixunView != null)
                {
                    m_JixunView.scroll();
                }
                if (m_ShopView != null)
                {
                    m_ShopView.refresh();
                }
                It.HideWaiting();
            }
        }
    }
    /// <summary>
    /// Forwards a chat message to the main view, which must already exist.
    /// </summary>
    public void showChatMsg(Data_ChatMsg_R msg)
    {
        m_MainView.showChatMsg(msg);
    }
    public void HideMainView()
    {
        m_MainView.HideView();
    }
    /// <summary>
    /// Shows the main view again and updates the arena formation when the arena view is loaded; the
    /// main view must exist.
    /// </summary>
    public void ReshowMainView()
    {
        m_MainView.ShowView();
        if (m_ArenaView != null)
        {
            m_ArenaView.UpdateForamtion();
        }
    }
    public void DestoryMainView()
    {
        if (m_MainView != null)
        {
            DestroyImmediate(m_MainView.gameObject, true);
            m_MainView = null;
        }
    }

    /// <summary>
    /// Both branches call show, so the mail view is shown whether it was just loaded or already
    /// cached.
    /// </summary>
    public void ShowMailView()
    {
        if (m_MailView == null)
        {
            System.Action<Object> handler = (asset) =>
            {
                if (asset != null)
                {
                    GameObject go = Object.Instantiate(asset) as GameObject;
                    m_MailView = go.GetComponent<MailView>();
                    m_MailView.show();
                }
            };

            StartCoroutine(BundleMgr.CreateObject(kResource.View, "MailView", "MailView", handler));
        }
        else
        {
            m_MailView.show();
        }
    }
    public void ReadMail(MailJson mail)
    {
        if (m_MailView != null)
        {
            m_MailView.showmail(mail);
        }
    }
    public void DestoryMailView()
    {
        if (m_MailView != null)
        {
            DestroyImmediate(m_MailView.gameObject, true);
            m_MailView = null;
        }
    }

    /// <summary>
    /// Loads the training panel and nests it inside innerview, a container the caller provides, so
    /// it is laid out within that area instead of on its own.
    /// </summary>
    public void ShowTrainingView(GameObject innerview)
    {
        if (m_TrainingView == null)
        {
            System.Action<Object> handler = (asset) =>
            {
                if (asset != null)
                {
                    GameObject go = Object.Instantiate(asset) as GameObject;
                    m_TrainingView = go.GetComponent<TrainingView>();
                    m_TrainingView.show();
                    // SetParent keeps the world transform by default, so the scale, position and
                    // size below are reset afterwards to fit the new parent.
                    go.transform.SetParent(innerview.transform);
                    // Scale is (1, 1, 0): full size in x and y, and flattened in z.
                    go.transform.localScale = new Vector3(1, 1, 0);
                    // With anchoredPosition and sizeDelta at zero, the rect exactly covers the
                    // area between its anchors within innerview.
                    RectTransform rect = go.GetComponent<RectTransform>();
                    rect.anchoredPosition = new Vector2(0, 0);
                    rect.sizeDelta = new Vector2(0, 0);
                }
            };

            StartCoroutine(BundleMgr.CreateObject(kResource.View, "TrainingView", "TrainingView", handler));
        }
    }
    /// <summary>
    /// The parameterless overload opens training the same way the main view's button does, leaving
    /// the container choice to MainView.
    /// </summary>
    public void ShowTrainingView()
    {
        if (m_MainView != null)
        {
            m_MainView.onTrainClick();
        }        
    }
    public void showTupo(Data_GetTupoInfo_R.Data data)
    {
        if (m_TrainingView != null)
        {
            m_TrainingView.showTupo(data);       
        }
    }
    public void closetupopanel()
    {
        if (m_TrainingView != null)
        {
            m_TrainingView.closetupopanel();
        }
    }
    public void DestoryTrainingView()
    {
        if (m_TrainingView != null)
        {
            DestroyImmediate(m_TrainingView.gameObject, true);
            m_TrainingView = null;
        }
    }
    /// <summary>
    /// On the first call data and category are captured for the handler; later calls pass them
    /// straight to the cached shop view.
    /// </summary>
    public void ShowShopView(Data_GetShopInfo_R.Data data, int category)
    {
        if (m_ShopView == null)
        {
            System.Action<Object> handler = (asset) =>
            {
                if (asset != null)
                {
                    GameObject go = Object.Instantiate(asset) as GameObject;
                    m_ShopView = go.GetComponent<ShopView>();
                    m_ShopView.show(data, category);
                }
            };
            StartCoroutine(BundleMgr.CreateObject(kResource.View, "ShopView", "ShopView", handler));
        }
        else
        {
            m_ShopView.show(data, category);
        }
    }
    public void DestoryShopView()
    {
        if (m_ShopView != null)
        {
            DestroyImmediate(m_ShopView.gameObject, true);
            m_ShopView = null;
        }
    }

    /// <summary>
    /// Loads the task panel into innerview using the same parenting and layout reset as
    /// ShowTrainingView.
    /// </summary>
    public void ShowTaskView(GameObject innerview)
    {
        if (m_TaskView == null)
        {
            System.Action<Object> handler = (asset) =>
            {
                if (asset != null)
                {
                    GameObject go = Object.Instantiate(asset) as GameObject;
                    m_TaskView = go.GetComponent<TaskView>();
                    m_TaskView.show();
                    go.transform.SetParent(innerview.transform);
                    go.transform.localScale = new Vector3(1, 1, 0);
                    RectTransform rect = go.GetComponent<RectTransform>();
                    rect.anchoredPosition = new Vector2(0, 0);
                    rect.sizeDelta = new Vector2(0, 0);
                }
            };

            StartCoroutine(BundleMgr.CreateObject(kResource.View, "TaskView", "TaskView", handler));
        }
    }

    /// <summary>
    /// Opens the task panel through MainView, which supplies the container; it does nothing if the
    /// main view is not loaded.
    /// </summary>
    public void ShowTask()
    {
        if (m_MainView != null)
        {
            m_MainView.showTaskView();
        }
    }

    public void RefreshTask()
    {
        if (m_TaskView != null)
        {
            m_TaskView.refreshtask();
        }
    }
    public void DestoryTaskView()
    {
        if (m_TaskView != null)
        {
            DestroyImmediate(m_TaskView.gameObject, true);
            m_TaskView = null;
        }
    }
    /// <summary>
    /// Loads and shows the formation view once; later calls while it exists do nothing.
    /// </summary>
    public void ShowFormationView()
    {
        if (m_FormationView == null)
        {
            System.Action<Object> handler = (asset) =>
            {
                if (asset != null)
                {
                    GameObject go = Object.Instantiate(asset) as GameObject;
                    m_FormationView = go.GetComponent<FormationView>();
                    m_FormationView.show();
                }
            };

            StartCoroutine(BundleMgr.CreateObject(kResource.View, "FormationView", "FormationView", handler));
        }
    }

    /// <summary>
    /// These formation forwarders are ignored while the formation view is not loaded.
    /// </summary>
    public void CheckFormation(GameObject[] objs)
    {
        if (m_FormationView != null)
            m_FormationView.CheckFormation(objs);
    }
    public void ResetBenchherolist(HeroJson tjson, HeroJson djson)
    {
        if (m_FormationView != null)
            m_FormationView.ResetBenchherolist(tjson, djson);
    }

    public void checkRelation()
    {
        if (m_FormationView != null)
        {
            m_FormationView.checkRelation();
        }
    }
    public void DestoryFormationView()
    {
        if (m_FormationView != null)
        {
            DestroyImmediate(m_FormationView.gameObject, true);
            m_FormationView = null;
        }
    }

    /// <summary>
    /// data is shown only when the view is first loaded; use refreshRelationView to push new data
    /// into an existing view.
    /// </summary>
    public void ShowRelationView(Data_GetRelationStudyInfo_R.Data data)
    {
        if (m_RelationView == null)
        {
            System.Action<Object> handler = (asset) =>
            {
                if (asset != null)
                {
                    GameObject go = Object.Instantiate(asset) as GameObject;
                    m_RelationView = go.GetComponent<RelationView>();
                    m_RelationView.show(data);
                }
            };

            StartCoroutine(BundleMgr.CreateObject(kResource.View, "RelationView", "RelationView", handler));
        }
    }
    public void refreshRelationView(Data_GetRelationStudyInfo_R.Data data)
    {
        if (m_RelationView != null)
        {
            m_RelationView.show(data);
        }
    }

    public void showMyheros(int cardid)
    {
        if (m_RelationView != null)
        {
            m_RelationView.showmyheros(cardid);
        }
    }

    public void setRelationCard(int cardid,HeroJson json)
    {
        if (m_RelationView != null)
        {
            m_RelationView.setRelationCard(cardid,json);
        }
    }

    /// <summary>
    /// Requests the relation list for the main character; the reply is handled outside this class.
    /// </summary>
    public void RefreshRelationInfo()
    {
        Data_GetRelationTempList data = new Data_GetRelationTempList
        {
            characterId = It.MainPlayer.proMain.iCharacterId
        };
        It.SendMsg(data, Const_ICommand.GetRelationTempList);
    }

    public void DestoryRelationView()
    {
        if (m_RelationView != null)
        {
            DestroyImmediate(m_RelationView.gameObject, true);
            m_RelationView = null;
        }
    }
    public void RelationCD()
    {
        if (m_RelationView != null)
        {
            m_RelationView.RelationCD();
        }
    }

    /// <summary>
    /// Calls show on both paths, so a cached fame view is shown again instead of being reloaded.
    /// </summary>
    public void ShowFameView()
    {
        if (m_FameView == null)
        {
            System.Action<Object> handler = (asset) =>
            {
                if (asset != null)
                {
                    GameObject go = Object.Instantiate(asset) as GameObject;
                    m_FameView = go.GetComponent<FameView>();
                    m_FameView.show();
                }
            };

            StartCoroutine(BundleMgr.CreateObject(kResource.View, "FameView", "FameView", handler));
        }
        else
        {
            m_FameView.show();
        }
    }

    public void SetFameLeft(FameInfoJson fjson)
    {
        if (m_FameView != null)
        {
            m_FameView.SetLeft(fjson);
        }
    }
    
    /// <summary>
    /// Sends a request for the main character's own fame data.
    /// </summary>
    public void GetMyFameInfo()
    {
        Data_GetMyFameInfo data = new Data_GetMyFameInfo
        {
            characterId = It.MainPlayer.proMain.iCharacterId
        };
        It.SendMsg(data, Const_ICommand.GetMyFameInfo);
    }

    public void DestoryFameView()
    {
        if (m_FameView != null)
        {
            DestroyImmediate(m_FameView.gameObject, true);
            m_FameView = null;
        }
    }
    /// <summary>
    /// Sends the request only while the cached list is empty. For example, if lFameInfoList already
    /// holds 5 entries, nothing is sent and the existing entries are used.
    /// </summary>
    public void GetFameInfo()
    {
        if (It.MainPlayer.proMain.lFameInfoList.Count <= 0)
        {
            Data_GetFameInfo data = new Data_GetFameInfo
            {
                characterId = It.MainPlayer.proMain.iCharacterId
            };
            It.SendMsg(data, Const_ICommand.GetFameInfo);
        }
    }

    //熔炼
    public void ShowSemltView(Data_GetSmeltInfo_R.Data data)
    {
        // data reaches the view only on first load; ResetSemltView is the way to update an open
        // smelt view.
        if (m_SmeltView == null)
        {
            System.Action<Object> handler = (asset) =>
            {
                if (asset != null)
                {
                    GameObject go = Object.Instantiate(asset) as GameObject;
                    m_SmeltView = go.GetComponent<SmeltView>();
                    m_SmeltView.show(data);
                }
            };

            StartCoroutine(BundleMgr.CreateObject(kResource.View, "SmeltView", "SmeltView", handler));
        }
    }
    /// <summary>
    /// The smelt forwarders act only while the smelt view exists.
    /// </summary>
    public void ResetSemltView(Data_SmeltSP_R.Data data)
    {
        if (m_SmeltView != null)
        {
            m_SmeltView.reshow(data);
        }
    }

    public void setSmeltkuang(int tid)
    {
        if (m_SmeltView != null)
        {
            m_SmeltView.setSmeltkuang(tid);
        }
    }

    public void setSmeltSP(int tid)
    {
        if (m_SmeltView != null)
        {
            m_SmeltView.setSmeltSP(tid);
        }
    }
    /// <summary>
    /// Returns the smelt view's iffull result and reads m_SmeltView directly.
    /// </summary>
    public bool issmeltfull()
    {
        return m_SmeltView.iffull();
    }
    public void DestorySemltView()
    {
        if (m_SmeltView != null)
        {
            DestroyImmediate(m_SmeltView.gameObject, true);
            m_SmeltView = null;
        }
    }

    /// <summary>
    /// Like the shop, the arena view gets data on first load and on every later call.
    /// </summary>
    public void ShowArenaView(Data_GetArenaInfo_R.Data data)
    {
        if (m_ArenaView == null)
        {
            System.Action<Object> handler = (asset) =>
            {
                if (asset != null)
                {
                    GameObject go = Object.Instantiate(asset) as GameObject;
                    m_ArenaView = go.GetComponent<ArenaView>();
                    m_ArenaView.show(data);
                }
            };

            StartCoroutine(BundleMgr.CreateObject(kResource.View, "ArenaView", "ArenaView", handler));
        }
        else
        {
            m_ArenaView.show(data);
        }
    }
    /// <summary>
    /// The arena forwarders are ignored while the arena view is not loaded.
    /// </summary>
    public void SetArenaOpInfo(Data_GetOpInfo_R.Data data)
    {
        if (m_ArenaView != null)
        {
            m_ArenaView.SetArenaOpInfo(data);
        }
    }
    public void setOpPower(int power,int cid,int oid,string hname,int hid)
    {
        if (m_ArenaView != null)
        {
            m_ArenaView.setOpPower(power, cid, oid, hname,hid);
        }
    }
    public void SetRankList(Data_GetRankList_R.Data data)
    {
        if (m_ArenaView != null)
        {
            m_ArenaView.setRankList(data);
        }
    }
    public void showArenaRwd(Data_GetJJCRwd_R.Data data)
    {
        if (m_ArenaView != null)
        {
            m_ArenaView.showArenaRwd(data);
        }
    }

    public void DestoryArenaView()
    {
        if (m_ArenaView != null)
        {
            DestroyImmediate(m_ArenaView.gameObject, true);
            m_ArenaView = null;
        }
    }

    /// <summary>
    /// Loads and shows the PvE match view once.
    /// </summary>
    public void ShowMatchView()
    {
        if (m_MatchView == null)
        {
            System.Action<Object> handler = (asset) =>
                {
                    if (asset != null)
                    {
                        GameObject go = Object.Instantiate(asset) as GameObject;
                        m_MatchView = go.GetComponent<MatchView>();
                        m_MatchView.show();
                    }
                };

            StartCoroutine(BundleMgr.CreateObject(kResource.View, "MatchView", "MatchView", handler));
        }
    }
    /// <summary>
    /// Reports the fight result to both match views; whichever of them is loaded receives it.
    /// </summary>
    public void FightEnd()
    {
        if (m_MatchView != null)
        {
            m_MatchView.FightResult();
        }
        if (m_PvpMatchView != null)
        {
            m_PvpMatchView.FightResult();
        }
    }
    public void MatchWin(Data_MatchResult_R.Data data)
    {
        if (m_MatchView != null)
        {
            m_MatchView.MatchWin(data);
        }
    }
    public void DestoryMatchView()
    {
        if (m_MatchView != null)
        {
            DestroyImmediate(m_MatchView.gameObject, true);
            m_MatchView = null;
        }
    }
    /// <summary>
    /// Loads and shows the Jixun view once.
    /// </summary>
    public void ShowJixunView()
    {
        if (m_JixunView == null)
        {
            System.Action<Object> handler = (asset) =>
                {
                    if (asset != null)
                    {
                        GameObject go = Object.Instantiate(asset) as GameObject;
                        m_JixunView = go.GetComponent<JixunView>();
                        m_JixunView.show();
                    }
                };

            StartCoroutine(BundleMgr.CreateObject(kResource.View, "JixunView", "JixunView", handler));
        }
    }
    public void setJiXunGold(Data_JiXun_R.Data data)
    {
        if (m_JixunView != null)
        {
            m_JixunView.setJiXunGold(data);
        }
    }

    public void DestoryJixunView()
    {
        if (m_JixunView != null)
        {
            DestroyImmediate(m_JixunView.gameObject, true);
            m_JixunView = null;
        }
    }

    /// <summary>
    /// Loads and shows the VIP info view once.
    /// </summary>
    public void showVipInfoView()
    {
        if (m_VipInfoView == null)
        {
            System.Action<Object> handler = (asset) =>
            {
                if (asset != null)
                {
                    GameObject go = Object.Instantiate(asset) as GameObject;
                    m_VipInfoView = go.GetComponent<VipInfoView>();
                    m_VipInfoView.show();
                }
            };

            StartCoroutine(BundleMgr.CreateObject(kResource.View, "VipInfoView", "VipInfoView", handler));
        }
    }

    public void DestoryVipInfoView()
    {
        if (m_VipInfoView != null)
        {
            DestroyImmediate(m_VipInfoView.gameObject, true);
            m_VipInfoView = null;
        }
    }

    /// <summary>
    /// Only instantiates the guide view; guide steps are driven afterwards by showGuid, setStepB
    /// and showButton.
    /// </summary>
    public void showGuideView()
    {
        if (m_GuideView == null)
        {
            System.Action<Object> handler = (asset) =>
            {
                if (asset != null)
                {
                    GameObject go = Object.Instantiate(asset) as GameObject;
                    m_GuideView = go.GetComponent<GuideView>();
                }
            };

            StartCoroutine(BundleMgr.CreateObject(kResource.View, "GuideView", "GuideView", handler));
        }
    }

   /// <summary>
   /// Advances the guide by one step and redisplays it. For example, a stepB of 2 becomes 3 before
   /// showGuide runs.
   /// </summary>
   public void showGuid()
    {
        if (m_GuideView != null)
        {
            m_GuideView.stepB++;
            m_GuideView.showGuide();
        }
    }

   /// <summary>
   /// Restarts the guide at step 1 and reads m_GuideView directly, so the guide view must already
   /// be loaded.
   /// </summary>
   public void setStepB()
   {
       m_GuideView.stepB = 1;
       m_GuideView.showGuide();
   }

   /// <summary>
   /// Shows the guide for a named target, leaving stepB unchanged.
   /// </summary>
   public void showGuid(string name)
   {
       if (m_GuideView != null)
       {
           m_GuideView.showGuide(name);
       }
   }

   /// <summary>
   /// Highlights one guide target by name after clearing the three main-view highlights. Each case
   /// uses the view it names directly, so that view must already be loaded when the case is
   /// reached.
   /// </summary>
   public void showButton(string btnname)
   {
       // Only these three main-view markers are reset here; flags set earlier on other views stay
       // as they were.
       m_MainView.showGuideChllenge(0);
       m_MainView.showTimeText(0);
       m_MainView.showfame(0);
       // A name with no matching case only clears the three main-view markers.
       switch (btnname)
       {
           case "BtnChallenge":
               m_MainView.showGuideChllenge(1);
               break;
           case "TimePanel":
               m_MainView.showTimeText(1);
               break;
           case "fame":
               m_MainView.showfame(1);
               break;
           case "btncompose":
               m_FameView.showbtn(1);
               break;
           case "fameback":
               m_FameView.showback(1);
               break;
           case "formation":
               m_MainView.showformation(1);
               break;
           case "save":
               m_FormationView.showsave(1);
               break;
           case "formationback":
               m_FormationView.showback(1);
               break;
           case "relation":
               m_FormationView.showrelation(1);
               break;
           case "peiyang":
               m_RelationView.showpeiyang(1);
               break;
           case "showtime":
               m_RelationView.showtime(1);
               break;
           case "chakan":
               m_RelationView.showchakan(1);
               break;
           case "rbtn":
               m_RelationView.showrbtn(1);
               break;
           case "rintro":
               m_RelationView.showrintro(1);
               break;
           case "closerinfo":
               m_RelationView.showcloserinfo(1);
               break;
           case "closer":
               m_RelationView.showcloser(1);
               break;
           case "closef":
               m_FormationView.showback(1);
               break;
           case "train":
               m_MainView.showtrain(1);
               break;
           case "closet":
               m_TrainingView.showcloset(1);
               break;
           case "weituo":
               m_MainView.showweituo(1);
               break;
           case "closetask":
               m_TaskView.showclosetask(1);
               break;
           case "namepanel":
               m_GuideView.shownamepanel();
               break;
       }
   }

   public void DestoryGuideView()
   {
       if (m_GuideView != null)
       {
           DestroyImmediate(m_GuideView.gameObject, true);
           m_GuideView = null;
       }
   }

   /// <summary>
   /// Loads the activity view and shows data only on first load; showActivityInfo fills in details
   /// later.
   /// </summary>
   public void showActivityView(Data_GetActivities_R.Data data)
   {
       if (m_ActivityView == null)
       {
           System.Action<Object> handler = (asset) =>
           {
               if (asset != null)
               {
                   GameObject go = Object.Instantiate(asset) as GameObject;
                   m_ActivityView = go.GetComponent<ActivityView>();
                   m_ActivityView.show(data);
               }
           };

           StartCoroutine(BundleMgr.CreateObject(kResource.View, "ActivityView", "ActivityView", handler));
       }
   }
   public void showActivityInfo(Data_GetActivities_R.factivitylist finfo, Data_GetActivities_R.cactivitylist[] clist)
   {
       if (m_ActivityView != null)
       {
           m_ActivityView.showInfo(finfo, clist);
       }
   }
   public void DestoryActivityView()
   {
       if (m_ActivityView != null)
       {
           DestroyImmediate(m_ActivityView.gameObject, true);
           m_ActivityView = null;
       }
   }

    /// <summary>
    /// Like ShowArenaView, data is passed on first load and on every later call.
    /// </summary>
    public void ShowSignView(Data_GetSignInfo_R.Data data)
   {
       if (m_SignView == null)
       {
           System.Action<Object> handler = (asset) =>
           {
               if (asset != null)
               {
                   GameObject go = Object.Instantiate(asset) as GameObject;
                   m_SignView = go.GetComponent<SignView>();
                   m_SignView.show(data);
               }
           };

           StartCoroutine(BundleMgr.CreateObject(kResource.View, "SignView", "SignView", handler));
       }
       else
       {
           m_SignView.show(data);
       }
   }

   public void DestorySignView()
   {
       if (m_SignView != null)
       {
           DestroyImmediate(m_SignView.gameObject, true);
           m_SignView = null;
       }
   }

    /// <summary>
    /// Loads and shows the PvP match view once; FightEnd and PvpMatchWin reach it afterwards.
    /// </summary>
    public void ShowPvpMatchView()
    {
        if (m_PvpMatchView == null)
        {
            System.Action<Object> handler = (asset) =>
            {
                if (asset != null)
                {
                    GameObject go = Object.Instantiate(asset) as GameObject;
                    m_PvpMatchView = go.GetComponent<PvpMatchView>();
                    m_PvpMatchView.show();
                }
            };

            StartCoroutine(BundleMgr.CreateObject(kResource.View, "PvpMatchView", "PvpMatchView", handler));
        }
    }
    public void PvpMatchWin()
    {
        if (m_PvpMatchView != null)
        {
            m_PvpMatchView.MatchWin();
        }
    }
    public void DestoryPvpMatchView()
    {
        if (m_PvpMatchView != null)
        {
            DestroyImmediate(m_PvpMatchView.gameObject, true);
            m_PvpMatchView = null;
        }
    }

    /// <summary>
    /// Requests the hero list using the PlayerStat payload type with only characterId set.
    /// </summary>
    public void RefreshHeroList()
    {
        Data_PlayerStat data = new Data_PlayerStat { characterId = MainPlayer.proMain.iCharacterId };
        It.SendMsg(data, Const_ICommand.GetHeroList);
    }

    /// <summary>
    /// Resources.Load returns null when no sprite exists at the path; for example, hero 12 reads
    /// "card/12".
    /// </summary>
    public Sprite GetCardimg(int heroid)
    {
        return Resources.Load("card/" + heroid, typeof(Sprite)) as Sprite;
    }

    /// <summary>
    /// Builds the path "Heads/&lt;id&gt;/1", so hero 12 reads "Heads/12/1".
    /// </summary>
    public Sprite GetHeroimg(int heroid)
    {
        return Resources.Load("Heads/" + heroid+"/1", typeof(Sprite)) as Sprite;
    }

    /// <summary>
    /// The on and off relation icons have the same id under separate folders, "Relations/on/" and
    /// "Relations/off/".
    /// </summary>
    public Sprite GetRonimg(int rid)
    {
        return Resources.Load("Relations/on/" + rid, typeof(Sprite)) as Sprite;
    }

    public Sprite GetRoffimg(int rid)
    {
        return Resources.Load("Relations/off/" + rid, typeof(Sprite)) as Sprite;
    }

    /// <summary>
    /// Item icons are looked up by template id under "itemicon/".
    /// </summary>
    public Sprite GetItemIcon(int itemtempid)
    {
        return Resources.Load("itemicon/" + itemtempid, typeof(Sprite)) as Sprite;
    }

    /// <summary>
    /// Returns three layers in the order bg1, bg2, bg3; for no = 3 the paths are "bg/3/bg1" to
    /// "bg/3/bg3". Any entry may be null if that sprite is missing.
    /// </summary>
    public Sprite[] GetMatchBG(int no)
    {
        Sprite sp1 = Resources.Load("bg/" + no + "/bg1", typeof(Sprite)) as Sprite;
        Sprite sp2 = Resources.Load("bg/" + no + "/bg2", typeof(Sprite)) as Sprite;
        Sprite sp3 = Resources.Load("bg/" + no + "/bg3", typeof(Sprite)) as Sprite;
        Sprite[] sp = { sp1, sp2, sp3 };
        return sp;
    }

    /// <summary>
    /// Decodes a received buffer as UTF-8 JSON into T; it returns null for a null or empty buffer
    /// instead of parsing.
    /// </summary>
    public static T ToObject<T>(byte[] buffer) where T : Data_Base
    {
        if (buffer != null && buffer.Length > 0)
		{
            string strJson = Encoding.UTF8.GetString(buffer);
			return LitJson.JsonMapper.ToObject<T>(strJson);
		}
		
		return null;
    }
}
#endregion
