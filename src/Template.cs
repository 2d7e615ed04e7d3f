/*
 * MonoBehaviour holding a text label and an input field. Its login, state, save, load, buy and
 * list methods are all empty, so calling them changes nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;
using Money = CodeStage.AntiCheat.ObscuredTypes.ObscuredUInt;
using LantaLin.Currency;
using LantaLin;
public class Template : MonoBehaviour
{
    public Text txtShow; 
    public InputField textBox; 

    void Start()
    {

    }
    public void Login()
    {
    }

    public void GetState(){
    }
    public void SaveData(){
    }
    public void LoadData(){

    }
    public void buy(){
    }
    public void GetList()
    {
    }

}
