/*
 * Fills one wheel slot with its package's reward icon and a "+count" label; Spiner.Start calls it
 * once per slot.
 */
using LantaLin;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Dalsaza.system.Spiner
{
    public class ItemSpiner : MonoBehaviour
    {
        public Image icon_img;
        public RTLTMPro.RTLTextMeshPro txt_shower;

        public void Show(Spiner.package _package)
        {
            icon_img.sprite =_package.reward.GetSprite;   
         
            txt_shower.text = "+" + _package.reward.count.ToString();
        }
    }
}
