using System;
using System.Reflection;
using BepInEx;
using BepInEx.Configuration;
using UnityEngine;

namespace TabsTimeControl
{
    [BepInPlugin("com.yourname.tabs.timecontrol", "TABS Time Control", "1.0.0")]
    public class TimeControlPlugin : BaseUnityPlugin
    {
        private ConfigEntry<float> step, minSpeed, maxSpeed;
        private float currentScale = 1f;
        private bool wasInBattle = false;
        private Type gsmType;
        private UnityEngine.Object gsmInstance;
        private MemberInfo stateMember;

        private void Awake()
        {
            step     = Config.Bind("Time", "ScrollStep", 0.1f, "How much each scroll tick changes speed");
            minSpeed = Config.Bind("Time", "MinSpeed", 0.05f, "Slowest allowed speed");
            maxSpeed = Config.Bind("Time", "MaxSpeed", 5f, "Fastest allowed speed");
            Logger.LogInfo("TABS Time Control loaded");
        }

        private void Update()
        {
            bool battle = IsBattleRunning();

            if (!battle && wasInBattle)
            {
                currentScale = 1f;
                Time.timeScale = 1f;
            }
            // Updated before the early return so the reset above fires only on the frame a battle
            // ends, and so OnGUI hides the label afterwards.
            wasInBattle = battle;

            if (!battle) return;

            float scroll = Input.mouseScrollDelta.y;
            if (Mathf.Abs(scroll) > 0.01f)
            {
                // Sign makes each frame move exactly one step, however large the wheel delta.
                currentScale = Mathf.Clamp(
                    currentScale + Mathf.Sign(scroll) * step.Value,
                    minSpeed.Value, maxSpeed.Value);
                // Rounding to hundredths stops float drift: three 0.1 steps from 1 show as 1.30,
                // not 1.3000001.
                currentScale = Mathf.Round(currentScale * 100f) / 100f;
            }

            if (Input.GetMouseButtonDown(2))
                currentScale = 1f;

            // Written every battle frame, overriding any other change to Time.timeScale.
            Time.timeScale = currentScale;
        }

        private void OnGUI()
        {
            if (!wasInBattle || Mathf.Approximately(currentScale, 1f)) return;
            GUI.Label(new Rect(10, 10, 200, 30), "Speed: " + currentScale.ToString("0.00") + "x");
        }

        private bool IsBattleRunning()
        {
            try
            {
                if (gsmType == null)
                {
                    foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
                    {
                        gsmType = asm.GetType("GameStateManager");
                        if (gsmType != null) break;
                    }
                    if (gsmType == null) return false;
                }

                // UnityEngine.Object's == treats a destroyed object as null, so a manager lost on
                // scene change is looked up again.
                if (gsmInstance == null)
                {
                    gsmInstance = UnityEngine.Object.FindObjectOfType(gsmType);
                    if (gsmInstance == null) return false;

                    stateMember =
                        (MemberInfo)gsmType.GetProperty("GameState",
                            BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) ??
                        gsmType.GetField("GameState",
                            BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                    if (stateMember == null) return false;
                }

                object value = stateMember is PropertyInfo p
                    ? p.GetValue(gsmInstance, null)
                    : ((FieldInfo)stateMember).GetValue(gsmInstance);

                // Compares by name, so the game's state type is never referenced directly.
                return value != null && value.ToString() == "BattleState";
            }
            catch
            {
                // Any reflection failure drops the cached instance so the next frame searches
                // again.
                gsmInstance = null;
                return false;
            }
        }
    }
}
