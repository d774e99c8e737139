using UnityEngine;
using UnityEngine.UI;

/// <summary>The big label over the road; its text is the number, or the label's key.</summary>
public class zone_lables : MonoBehaviour
{
	public Text label;

	private void Awake()
	{
		_S.ZL = this;
	}

	private void show(string text)
	{
		label.text = text;
		Debug.Log("label " + text);
	}

	public void race_timer(int n)
	{
		show(n.ToString());
	}

	public void race_final(bool win, bool unused)
	{
		show(win ? "race_win" : "race_lose");
	}

	public void print_duel_lable()
	{
		show("duel_lable");
	}

	public void print_general_lable()
	{
		show("general_lable");
	}
}
