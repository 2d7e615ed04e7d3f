/*
 * Displays one achievement as a pooled row: icon, description, progress text and bar, next reward
 * text and a claim button. GetState and Hide expose and clear the row's active state for the pool.
 */
using LantaLin.Helper;
using UnityEngine;
using UnityEngine.UI;

public class AchivmentUiController : MonoBehaviour , ObjectPoolInterface
{
    public int index;
    public Image icon_img;
    public Text name_txt, value_txt;
    public Image progesBar_img;
    public Button button;
    public GameObject readyReward;
    public Text countReward_txt;

    public bool GetState()
    {
        return gameObject.activeSelf;
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void Show(int _index , AchivmentData _data)
    {
        index = _index;

        icon_img.sprite = _data.icon;
        name_txt.text = _data.detail;
        value_txt.text = _data.nowCount + "/" + _data.nowLevel;
        // The fill is count over target, e.g. 50 of 100 gives 0.5.
        progesBar_img.fillAmount = (float)_data.nowCount / _data.nowLevel;
        // Rows are reused, so old listeners are cleared before the claim is bound to this row's
        // index, which the click passes to the scene's AchivmentController.
        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(()=> FindObjectOfType<AchivmentController>().GiveReward(_index));
        gameObject.SetActive(true);
        countReward_txt.text = _data.NextReward;
        if (_data.giveReward > 0)
        {
            readyReward.SetActive(true);
            button.interactable = true;
        }
        else
        {
            button.interactable = false;
            readyReward.SetActive(false);
        }
    }
}
