/*
 * Each frame, sets the cutoff of the SoftMaskScript on the same object from the assigned cooldown
 * button's progress.
 */
using UnityEngine;

namespace UnityEngine.UI.Extensions.Examples {
    [RequireComponent(typeof(SoftMaskScript))]
    public class CooldownEffect_SAUIM : MonoBehaviour
    {
        public CooldownButton cooldown;

        SoftMaskScript sauim;

        // Use this for initialization
        void Start()
        {
            if (cooldown == null)
            {
                Debug.LogError("Missing Cooldown Button assignment");
            }
            sauim = GetComponent<SoftMaskScript>();
        }

        // Update is called once per frame
        void Update()
        {
            // Progress is elapsed time divided by timeout; for example, 1.5 of 3 seconds gives
            // 0.5. Lerp clamps its input, so overshoot stays at 1.
            sauim.CutOff = Mathf.Lerp(0, 1, cooldown.CooldownTimeElapsed / cooldown.CooldownTimeout);
        }
    }
}
