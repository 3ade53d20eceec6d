using UnityEngine;

//スライダーの数値を入れます
public class SliderValueViews : MonoBehaviour {
  public GameObject  _views;
  // Use this for initialization
  void Start () {
    Proc();
	}
	
	// Update is called once per frame
	void Update () {
    Proc();
  }


  void Proc()
  {
    UnityEngine.UI.Slider slider = gameObject.GetComponent<UnityEngine.UI.Slider>();
    TMPro.TextMeshProUGUI text = _views.GetComponent<TMPro.TextMeshProUGUI>();

    // The 0.001 offsets float error so that, for example, 0.29 displays as 29 rather than 28. The
    // result is always in the range 0 to 100.
    int v = (int)Mathf.Clamp((slider.value + 0.001f) * 100.0f, 0, 100);
    text.text = v.ToString();
  }
}
