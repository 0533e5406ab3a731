namespace ELDETEC.UI
{
    using UnityEngine;

    [AddComponentMenu("ELDETEC/UI/Event System Drag Threshold")]
    public class EventSystemDragThreshold : MonoBehaviour
    {
        public float Distance = 0.15f;

        private void Awake()
        {
            this.Calculate();
        }

        public void Calculate()
        {
            var eventSystem = this.GetComponent
                <UnityEngine.EventSystems.EventSystem>();

            // Screens with unknown DPI appear to report it as 0.
            // In that case 160dpi is used as a fallback.
            const float fallbackDPI = 160;

            // convert from dots per inch to dots per centimetre
            float dotsPerCm = Screen.dpi == 0
                ? fallbackDPI / 2.54f
                : Screen.dpi / 2.54f;

            eventSystem.pixelDragThreshold = (int)(this.Distance * dotsPerCm);
        }
    }
}
