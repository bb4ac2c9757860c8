// Stand-in for NGUI's TweenColor: while enabled, swings value between from and to, ping-pong, over duration.
using UnityEngine;

public class TweenColor : MonoBehaviour
{
	public Color from;
	public Color to;
	public Color value;
	public float duration = 1f;

	private float time;

	public void ResetToBeginning()
	{
		time = 0f;
		value = from;
	}

	void Update()
	{
		time += Time.deltaTime;
		float factor = duration > 0f ? Mathf.PingPong(time / duration, 1f) : 1f;
		value = Color.Lerp(from, to, factor);
	}
}
