/*
 * Lets a card be dragged across the lineup screen and dropped onto a DeskHero slot. A bench card
 * dropped on a slot of the same position swaps in, or fills the slot if it is empty. A slot card
 * dropped on another slot of the same position swaps with it. Every other drop snaps the card back
 * to where the drag began. After each successful change, CheckFormation gets all slots tagged
 * DeskHero.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
[RequireComponent(typeof(Image))]//图片是必须的，所以设置此特性
//拖拽事件：拖拽开始 拖拽松手 拖拽中
public class FormationDrag : MonoBehaviour,IBeginDragHandler,IEndDragHandler,IDragHandler,IPointerEnterHandler,IPointerExitHandler
{
	//UI的Transform类
	private Transform myTransform;
	//矩形变换对象
	private RectTransform myRectTransform;
	//画布组件对象
	private CanvasGroup canvasGroup;
	public Vector3 originalPosition;//UI原始位置
	private GameObject lastEnter;//拖动前进入的物体
	void Start () 
	{
		myTransform = transform;//获取面板的位置信息
		myRectTransform = transform as RectTransform;//获取面板的矩形变换
		canvasGroup = GetComponent<CanvasGroup>();
		originalPosition = myTransform.position;//保存面板的原始位置
	}
	//拖拽开始的处理函数
	public void OnBeginDrag(PointerEventData eventData)
	{
		//关闭射线阻塞，游戏对象可以检测碰撞碰到射线
		canvasGroup.blocksRaycasts = false;
		// blocksRaycasts is off from here on, so pointerEnter reports what lies under the card
		// rather than the card itself.
		lastEnter = eventData.pointerEnter;
		// The origin is read again at each drag start, so a card moved since Start still returns
		// to where this drag began.
		originalPosition = myTransform.position;
		//把拖拽的物体设置为最后一个子物体
		gameObject.transform.SetAsLastSibling();
	}
	//拖拽中的处理函数
	public void OnDrag(PointerEventData eventData)
	{
		Vector3 globalMousePos;
		//如果找到了 UI在屏幕矩形的平面了
		if (RectTransformUtility.ScreenPointToWorldPointInRectangle (myRectTransform,
			    eventData.position,eventData.pressEventCamera,out globalMousePos)) {
			// The screen point is mapped onto the card's own plane, so the card follows the
			// pointer only while that mapping succeeds.
			myRectTransform.position = globalMousePos;
		}
		
		GameObject curEnter = eventData.pointerEnter;
		if(lastEnter != curEnter)
		{
			lastEnter = curEnter;
		}
	}
	
	//拖拽松手的处理函数
	public void OnEndDrag(PointerEventData eventData)
	{
		// A null target means the card was dropped on nothing, so it only snaps back.
		GameObject cur = eventData.pointerEnter;
		GameObject[] deskdraggers = GameObject.FindGameObjectsWithTag("DeskHero");
		if (cur == null)
		{

			myTransform.position = originalPosition;
		}
		else
		{
			DeskHero targetDeskHero = cur.GetComponentInParent<DeskHero>();
			
			//target等于空,交换失败
			if(targetDeskHero != null)
			{
				// The dragged card's kind is told by its instantiated prefab name, so renaming
				// either prefab sends its drops to the snap-back branch.
				if(eventData.pointerDrag.name == "benchHero(Clone)")
				{
					
					BenchHero bHero = eventData.pointerDrag.GetComponentInParent<BenchHero>();
					if(bHero.herojson.pos == targetDeskHero.pos)
					{
						if (targetDeskHero.herojson != null)//原置球员不为空 替补球员原置空
						{
							// The slot's old record is saved first because SetData overwrites it.
							// The bench card then shows the outgoing player and returns to its
							// origin.
							HeroJson hotTemp = targetDeskHero.herojson;
							Globals.It.ResetBenchherolist(targetDeskHero.herojson, bHero.herojson);
							targetDeskHero.SetData(bHero.herojson);
							bHero.SetData(hotTemp);
							myTransform.position = originalPosition;

						}
						else
						{
							Globals.It.ResetBenchherolist(null, bHero.herojson);
							targetDeskHero.SetData(bHero.herojson);
							// An empty slot takes in the bench player, so the bench card is
							// destroyed instead of snapped back.
							Destroy(bHero.gameObject);
						}

								
						Globals.It.CheckFormation(deskdraggers);
					}
					else{
						Globals.It.ShowSuccess("不同位置的球员不能互换");
						myTransform.position = originalPosition;
					}
				}
				else if(eventData.pointerDrag.name == "DeskHero(Clone)")
				{
					DeskHero draggedDeskHero = eventData.pointerDrag.GetComponentInParent<DeskHero>();
					
					if (draggedDeskHero.herojson != null)
					{
						if (draggedDeskHero.pos == targetDeskHero.pos)
						{
							// temp stays null for an empty target, so the dragged slot is emptied
							// and the swap becomes a plain move.
							HeroJson temp  = null;
							if (targetDeskHero.herojson != null) {
								temp = targetDeskHero.herojson;
							}
							
							targetDeskHero.SetData(draggedDeskHero.herojson);
							draggedDeskHero.SetData(temp);
							myTransform.position = originalPosition;
						
							Globals.It.CheckFormation(deskdraggers);

						} else
						{
							Globals.It.ShowSuccess("不同位置的球员不能互换");
							myTransform.position = originalPosition;
						}
					}
					else{
						myTransform.position = originalPosition;
					}
				}
				else
				{
					myTransform.position = originalPosition;
				}
			}else{
				myTransform.position = originalPosition;
			}

		}

		// This is restored after every branch, so the card can take pointer hits again.
		canvasGroup.blocksRaycasts = true;
	}

	//当鼠标离开的时候调用
	public void OnPointerExit(PointerEventData eventData)
	{
		
	}
	//当鼠标进入的时候调用
	public void OnPointerEnter(PointerEventData eventData)
	{
		
	}
}
