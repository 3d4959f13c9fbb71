/*
 * Toggles a nail on and off at random 0.5 to 2 second intervals, swapping its widget material and
 * enabling its collider only while the nail is on.
 */
using UnityEngine;
using System.Reflection;
using System.Collections;
[Obfuscation(Exclude = true)]
public class NailHandler : MonoBehaviour 
{
	[SerializeField]
	public Material m_NailOn;
	[SerializeField]
	public Material m_NailOff;
	
	private UIWidget m_widget;
	
	/// <summary>
	/// The nail starts off, so the first toggle turns it on.
	/// </summary>
	private bool is_Nail_off = true;
	
	private void Awake()
	{
		m_widget = GetComponent<UIWidget>();
		StartCoroutine(Handle());
	}
	
	IEnumerator Handle()
	{
		while(true)
		{
			yield return new WaitForSeconds(Random.Range(0.5f, 2f));
			is_Nail_off = !is_Nail_off;
			UpdateView();
		}
	}
	
	void UpdateView()
	{
		m_widget.materialEx = is_Nail_off? m_NailOff : m_NailOn;
		collider.enabled = !is_Nail_off;
		m_widget.MakePixelPerfect();
		m_widget.MarkAsChanged();
	}
}
