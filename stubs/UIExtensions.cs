// Stand-in for the Unity UI Extensions package: a fancy scroll view with its cells and scroll position
// controller, a cooldown button and a soft mask, with just the members src/ uses.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI.Extensions
{
    public class FancyScrollViewNullContext { }

    /// <summary>Makes cells from a prefab and lays the visible ones out by the scroll position.</summary>
    public abstract class FancyScrollView<TData, TContext> : MonoBehaviour where TContext : class
    {
        public float cellInterval = 0.2f, cellOffset = 0.5f;
        public GameObject cellBase;
        public Transform cellContainer;
        protected List<TData> cellData = new List<TData>();
        protected TContext context;
        readonly List<FancyScrollViewCell<TData, TContext>> cells = new List<FancyScrollViewCell<TData, TContext>>();
        float currentPosition;

        protected virtual void Awake() { }

        protected void SetContext(TContext context)
        {
            this.context = context;
            foreach (var cell in cells) cell.SetContext(context);
        }

        protected void UpdateContents() => Layout(currentPosition, true);
        protected void UpdatePosition(float position) => Layout(position, false);

        void Layout(float position, bool refresh)
        {
            currentPosition = position;
            float start = position - cellOffset / cellInterval;
            int first = (int)Math.Ceiling(start);
            float firstPosition = (first - start) * cellInterval;
            int visible = (int)Math.Ceiling((1 - firstPosition) / cellInterval);
            while (cells.Count < visible)
            {
                var cell = Instantiate(cellBase, cellContainer).GetComponent<FancyScrollViewCell<TData, TContext>>();
                cell.SetContext(context);
                cell.DataIndex = -1;
                cells.Add(cell);
            }
            for (int i = 0; i < cells.Count; i++)
            {
                int index = first + i;
                var cell = cells[i];
                if (i >= visible || index < 0 || index >= cellData.Count) { cell.gameObject.SetActive(false); continue; }
                cell.gameObject.SetActive(true);
                if (refresh || cell.DataIndex != index)
                {
                    cell.DataIndex = index;
                    cell.UpdateContent(cellData[index]);
                }
                cell.UpdatePosition(firstPosition + i * cellInterval);
            }
        }
    }

    public abstract class FancyScrollView<TData> : FancyScrollView<TData, FancyScrollViewNullContext> { }

    public abstract class FancyScrollViewCell<TData, TContext> : MonoBehaviour where TContext : class
    {
        public int DataIndex { get; set; }
        protected TContext context;
        public virtual void SetContext(TContext context) => this.context = context;
        public abstract void UpdateContent(TData itemData);
        public abstract void UpdatePosition(float position);
    }

    public abstract class FancyScrollViewCell<TData> : FancyScrollViewCell<TData, FancyScrollViewNullContext> { }

    /// <summary>Reports the scroll position every frame; ScrollTo moves it to an index over a duration, then selects it.</summary>
    public class ScrollPositionController : MonoBehaviour
    {
        [Serializable] public class UpdatePositionEvent : UnityEvent<float> { }
        [Serializable] public class ItemSelectedEvent : UnityEvent<int> { }

        public UpdatePositionEvent OnUpdatePosition = new UpdatePositionEvent();
        public ItemSelectedEvent OnItemSelected = new ItemSelectedEvent();
        int dataCount, target = -1;
        float position, from, duration, elapsed;

        public void SetDataCount(int count) => dataCount = count;

        public void ScrollTo(int index, float duration)
        {
            target = Math.Clamp(index, 0, Math.Max(0, dataCount - 1));
            from = position;
            this.duration = duration;
            elapsed = 0;
        }

        void Update()
        {
            if (target < 0) { OnUpdatePosition.Invoke(position); return; }
            elapsed += Time.deltaTime;
            float k = duration > 0 ? Mathf.Clamp01(elapsed / duration) : 1;
            position = from + (target - from) * k;
            OnUpdatePosition.Invoke(position);
            if (k < 1) return;
            int selected = target;
            target = -1;
            OnItemSelected.Invoke(selected);
        }
    }

    /// <summary>Pressing it starts a cooldown that counts up to the timeout.</summary>
    public class CooldownButton : MonoBehaviour
    {
        public float CooldownTimeout = 3, CooldownTimeElapsed;
        bool coolingDown;

        public void StartCooldown()
        {
            CooldownTimeElapsed = 0;
            coolingDown = true;
        }

        void Update()
        {
            if (!coolingDown) return;
            CooldownTimeElapsed = Math.Min(CooldownTimeout, CooldownTimeElapsed + Time.deltaTime);
            coolingDown = CooldownTimeElapsed < CooldownTimeout;
        }
    }

    /// <summary>Holds the cut-off value that a soft-mask shader would read.</summary>
    public class SoftMaskScript : MonoBehaviour
    {
        public float CutOff;
    }
}
