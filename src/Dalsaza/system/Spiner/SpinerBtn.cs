/*
 * A menu button that opens the wheel and, while the wheel is closed, ticks its timer and shows its
 * status on the button.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using CodeStage.AntiCheat.Storage;
using TMPro;
using LantaLin;
using UnityEngine;
using UnityEngine.UI;

namespace Dalsaza.system.Spiner
{
    public class SpinerBtn : MonoBehaviour
    {
        public Button spiner_btn;
        public RTLTMPro.RTLTextMeshPro timer_txt;
        public Spiner spiner;



        public  void Start()
        {
            spiner_btn.onClick.RemoveAllListeners();
            spiner_btn.onClick.AddListener(ShowSpiner);
            // The wheel is initialised from here, so its saved state and timer are set up before
            // it is first shown.
            spiner.Init();
        }

        private  void FixedUpdate()
        {
            UpdateTimer();
        }



        public void ShowSpiner() => spiner.Show();

    
        void UpdateTimer()
        {
            // While the wheel is shown, the timer is not ticked from here.
            if (spiner.show) return;
            spiner.timer.FixedUpdate();
            switch (spiner.state)
            {
                case Spiner.State.Ready:
                    timer_txt.text = "آماده";
                    break;
                case Spiner.State.SeeFree:
                case Spiner.State.SeeAds:
                    timer_txt.text = spiner.timer.TimeRemindStr;
                    break;

            }
        }
    }
}
