// Stand-in for the Unity engine API: UnityEngine.UI components (state only, no rendering).
using System;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>Something drawn; has a color.</summary>
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] Color m_Color = Color.white;
        public virtual Color color { get => m_Color; set => m_Color = value; }
        public bool raycastTarget = true;
    }

    /// <summary>A graphic that a Mask can clip.</summary>
    public abstract class MaskableGraphic : Graphic { }

    /// <summary>A label.</summary>
    public class Text : MaskableGraphic
    {
        [SerializeField] string m_Text = "";
        public virtual string text { get => m_Text; set => m_Text = value ?? ""; }
        public int fontSize = 14;
    }

    /// <summary>A picture.</summary>
    public class Image : MaskableGraphic
    {
        [SerializeField] Sprite m_Sprite;
        [SerializeField] float m_FillAmount = 1;
        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
        public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }
    }

    /// <summary>Base of the interactive controls.</summary>
    public class Selectable : UIBehaviour
    {
        [SerializeField] bool m_Interactable = true;
        public bool interactable { get => m_Interactable; set => m_Interactable = value; }
        /// <summary>
        /// Returns only the interactable flag; Unity also returns false when an enclosing
        /// CanvasGroup disallows interaction.
        /// </summary>
        public bool IsInteractable() => m_Interactable;
    }

    /// <summary>A button; onClick runs its persistent calls, then its listeners.</summary>
    public class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get => m_OnClick; set => m_OnClick = value; }
    }

    /// <summary>An on/off switch, optionally in a ToggleGroup.</summary>
    public class Toggle : Selectable
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }
        public ToggleGroup group;
        [SerializeField] bool m_IsOn;
        [SerializeField] ToggleEvent m_OnValueChanged = new ToggleEvent();
        public ToggleEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }

        public bool isOn
        {
            get => m_IsOn;
            set
            {
                if (value == m_IsOn) return;
                if (go == null || !go.inScene) { m_IsOn = value; return; }
                if (!value && group != null && !group.allowSwitchOff && !group.Others(this).Any(t => t.m_IsOn)) return;
                m_IsOn = value;
                if (value && group != null)
                    foreach (var t in group.Others(this)) t.isOn = false;
                onValueChanged.Invoke(value);
            }
        }
    }

    /// <summary>Keeps at most one of its toggles on.</summary>
    public class ToggleGroup : UIBehaviour
    {
        public bool allowSwitchOff;
        internal Toggle[] Others(Toggle self) =>
            Engine.comps.OfType<Toggle>().Where(t => t != self && t.group == this && !t.destroyed).ToArray();
        public bool AnyTogglesOn() => Engine.comps.OfType<Toggle>().Any(t => t.group == this && !t.destroyed && t.isOn);
    }

    /// <summary>A value between minValue and maxValue.</summary>
    public class Slider : Selectable
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }
        [SerializeField] float m_MinValue, m_MaxValue = 1, m_Value;
        [SerializeField] SliderEvent m_OnValueChanged = new SliderEvent();
        public SliderEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }
        public float minValue { get => m_MinValue; set { m_MinValue = value; m_Value = Mathf.Clamp(m_Value, m_MinValue, m_MaxValue); } }
        public float maxValue { get => m_MaxValue; set { m_MaxValue = value; m_Value = Mathf.Clamp(m_Value, m_MinValue, m_MaxValue); } }
        public float value
        {
            get => m_Value;
            set
            {
                var v = Mathf.Clamp(value, m_MinValue, m_MaxValue);
                if (v == m_Value) return;
                m_Value = v;
                if (go != null && go.inScene) onValueChanged.Invoke(v);
            }
        }
    }

    /// <summary>A text entry field.</summary>
    public class InputField : Selectable
    {
        [Serializable] public class SubmitEvent : UnityEvent<string> { }
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }
        [SerializeField] string m_Text = "";
        [SerializeField] SubmitEvent m_OnEndEdit = new SubmitEvent();
        [SerializeField] OnChangeEvent m_OnValueChanged = new OnChangeEvent();
        public SubmitEvent onEndEdit { get => m_OnEndEdit; set => m_OnEndEdit = value; }
        public OnChangeEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }
        public string text
        {
            get => m_Text;
            set
            {
                value ??= "";
                if (value == m_Text) return;
                m_Text = value;
                if (go != null && go.inScene) onValueChanged.Invoke(value);
            }
        }
    }

    /// <summary>A scrolling area.</summary>
    public class ScrollRect : UIBehaviour
    {
        public RectTransform content;
        public bool horizontal = true, vertical = true;
    }

    /// <summary>Clips its children.</summary>
    public class Mask : UIBehaviour { }

    /// <summary>Base of the layout groups (no layout is computed).</summary>
    public abstract class LayoutGroup : UIBehaviour { }

    /// <summary>Grid layout.</summary>
    public class GridLayoutGroup : LayoutGroup
    {
        public Vector2 cellSize = new Vector2(100, 100);
        public Vector2 spacing;
    }

    /// <summary>Row or column layout.</summary>
    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        public float spacing;
    }

    /// <summary>Row layout.</summary>
    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }

    /// <summary>Column layout.</summary>
    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
}

namespace UnityEngine.EventSystems
{
    /// <summary>Base of the raycasters.</summary>
    public abstract class BaseRaycaster : UIBehaviour { }
}

namespace UnityEngine.UI
{
    /// <summary>Lets a Canvas receive pointer events.</summary>
    public class GraphicRaycaster : EventSystems.BaseRaycaster { }
}
