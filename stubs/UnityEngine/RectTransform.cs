// Stand-in for UnityEngine's RectTransform: keeps its rect settings; its position is plain (screen units), nothing is laid out.
namespace UnityEngine {
    public class RectTransform : Transform {
        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchoredPosition { get; set; } = Vector2.zero;
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);

        internal override void CopyFrom(Transform source) {
            base.CopyFrom(source);
            RectTransform rect = source as RectTransform;
            if ((object)rect == null)
                return;
            sizeDelta = rect.sizeDelta;
            anchorMin = rect.anchorMin;
            anchorMax = rect.anchorMax;
            anchoredPosition = rect.anchoredPosition;
            pivot = rect.pivot;
        }
    }
}
