// Stand-in for the Unity engine API: UnityEngine.Events, UnityEngine.EventSystems, UnityEngine.SceneManagement.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.ExceptionServices;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>A call wired in prefab data: a method of a component on a target object, with an optional literal argument.</summary>
    [Serializable]
    internal class PersistentCall
    {
        public GameObject target;
        public string targetPath;
        public string method;
        public string arg;
        public bool hasArg;
    }

    /// <summary>Base of the events: holds the persistent calls.</summary>
    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] internal List<PersistentCall> m_Calls = new List<PersistentCall>();

        public int GetPersistentEventCount() => m_Calls.Count;

        protected void InvokePersistent(bool hasDynamic, object dynamicArg)
        {
            foreach (var call in m_Calls.ToArray())
            {
                int dot = call.method.LastIndexOf('.');
                string typeName = call.method.Substring(0, Math.Max(dot, 0)), methodName = call.method.Substring(dot + 1);
                // A missing target throws here, whereas Unity quietly skips a persistent call
                // whose target object has been destroyed.
                if (call.target == null)
                    throw new InvalidOperationException("persistent call " + call.method + ": target '" + call.targetPath + "' is gone");
                // The receiving component is looked up by type name on every invoke, taking the
                // first live match, while Unity binds each persistent call to one chosen component
                // instance.
                object target = typeName == "GameObject" ? call.target
                    : call.target.components.FirstOrDefault(c => !c.destroyed && IsType(c.GetType(), typeName));
                if (target == null)
                    throw new InvalidOperationException("persistent call " + call.method + ": no " + typeName + " on '" + call.target.name + "'");
                var m1 = Engine.FindMethod(target.GetType(), methodName, 1);
                var m0 = Engine.FindMethod(target.GetType(), methodName, 0);
                System.Reflection.MethodInfo m; object[] args = null;
                if (m1 != null && (call.hasArg || hasDynamic || m0 == null))
                {
                    m = m1;
                    object v = call.hasArg ? call.arg : hasDynamic ? dynamicArg : null;
                    args = new[] { Engine.ConvertArg(v, m1.GetParameters()[0].ParameterType) };
                }
                else m = m0 ?? throw new MissingMethodException(target.GetType().Name, methodName);
                try { m.Invoke(target, args); }
                catch (System.Reflection.TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException ?? e).Throw(); }
            }
        }

        static bool IsType(Type t, string name)
        {
            for (; t != null; t = t.BaseType) if (t.Name == name || t.FullName == name) return true;
            return false;
        }
    }

    /// <summary>Event without argument.</summary>
    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void RemoveListener(UnityAction call) => calls.Remove(call);
        public void RemoveAllListeners() => calls.Clear();
        public void Invoke()
        {
            InvokePersistent(false, null);
            foreach (var c in calls.ToArray()) c();
        }
    }

    /// <summary>Event with one argument.</summary>
    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => calls.Add(call);
        public void RemoveListener(UnityAction<T0> call) => calls.Remove(call);
        public void RemoveAllListeners() => calls.Clear();
        public void Invoke(T0 arg0)
        {
            InvokePersistent(true, arg0);
            foreach (var c in calls.ToArray()) c(arg0);
        }
    }
}

namespace UnityEngine.EventSystems
{
    /// <summary>Base of event data.</summary>
    public abstract class AbstractEventData { }

    /// <summary>Event data of the event system.</summary>
    public class BaseEventData : AbstractEventData { }

    /// <summary>Pointer (touch) event data; every member is settable by the host.</summary>
    public class PointerEventData : BaseEventData
    {
        public GameObject pointerEnter { get; set; }
        public GameObject pointerDrag { get; set; }
        public Vector2 position { get; set; }
        public Camera pressEventCamera { get; set; }
    }

    public interface IEventSystemHandler { }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
    public interface IDropHandler : IEventSystemHandler { void OnDrop(PointerEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }

    /// <summary>Base of the UI components.</summary>
    public class UIBehaviour : MonoBehaviour
    {
        public bool IsActive() => isActiveAndEnabled;
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>Placeholder so that the namespace exists (scripts only name it in a using).</summary>
    public static class SceneManager { }
}
