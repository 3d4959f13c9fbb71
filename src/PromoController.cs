using System.Collections;
using System.Reflection;
using UnityEngine;
using OnePF;

[Obfuscation(Exclude = true)]
public class PromoController : MonoBehaviour {

	private static string base_url = "http://promo.example/ads.json";

	public static JSON[] promos_array;

	private GameObject button_promo;
	private bool show_new = false;
	private bool inited = false;

	public static PromoController _instance;

	public static void Init(GameObject _button_promo){

		if(_instance == null){
			GameObject go = new GameObject("PROMO");
			DontDestroyOnLoad(go);
			_instance = go.AddComponent<PromoController>();
		}
		
		_instance.button_promo = _button_promo;
		if(promos_array != null && promos_array.Length > 0 && _instance.button_promo != null){
			_instance.SetButtonEnable();
		}else{
			_instance.StartCoroutine("WebRequest");
		}
	}

	IEnumerator WebRequest(){
		string platform = string.Empty;
		
		#if !UNITY_IPHONE			
		platform = "Android";			
		#else
		platform = "iOS";
		#endif
		
		string url = base_url + "?platform=" + platform + "&package=" + NotificationUtils.getPackageName() + "&ad_type=apps_list";
		if (Utils.debug) {
		    UnityEngine.Debug.LogWarning("url ==== " + url);
		}
		WWW w = new WWW(url);
		yield return w;
		if (w.error == null) {
			CheckPromo(w.text);
			if (Utils.debug) {
			    UnityEngine.Debug.LogWarning("w.text ==== " + w.text);
			}
		}
		inited = true;
		w.Dispose();
		w = null;
		yield return 0;
	}

	void CheckPromo(string text){
		JSON j = new JSON(text);

		promos_array = j.ToArray<JSON>("promos");

		foreach(JSON promo in promos_array){
			JSON j_promo = promo.ToJSON("promo");
			if(j_promo.ToBoolean("new"))
				show_new = true;
		}

		if(promos_array.Length > 0 && button_promo != null){
			SetButtonEnable();
		}
	}

	private void SetButtonEnable(){
		TransformTools.SetActiveRecursively(button_promo, true);
		if(button_promo != null){
			UIWidget[] widgets = button_promo.GetComponentsInChildren<UIWidget>();
			for(int i=0;i<widgets.Length;++i)
				widgets[i].color = Color.white;
		}
		
		GameObject label_promo_new = GameObject.Find("LabelPromoNew");
		if(label_promo_new != null && !show_new)
			label_promo_new.active = false;
	}

	[Obfuscation(Exclude = true)]
	public void OpenPromo(){
		if(promos_array!=null && promos_array.Length > 0){
			WindowManager.show_window(EGameWindow.wnd_promo, null, null);
		}
	}
}
