using UnityEngine;
using System.Collections;

/// <summary>
/// 计价跳跃动画  
/// </summary>
public class LableJump : MonoBehaviour
{	
	/// <summary>
	/// 起始价格  
	/// </summary>
	public int start;
	
	/// <summary>
	/// 上涨总价格  
	/// </summary>
	public int addNum;
	
	/// <summary>
	/// 跳动总次数  
	/// </summary>
	public int jumpTimes = 10;
	

	/// <summary>
	/// 文字控件  
	/// </summary>
	UILabel label;
	float result;

	public void do_数字跳动()
	{
		label = gameObject.GetComponent<UILabel> ();
		StartCoroutine (JumpNumber());
	}

	public IEnumerator JumpNumber()
	{
		// Integer step, e.g. addNum 95 over 10 jumps steps by 9 up to start+90, and the final
		// assignment lands exactly on start+95. jumpTimes 0 throws DivideByZeroException.
		int delta = addNum / jumpTimes;
		result = start;
		for (int i = 0; i < jumpTimes; ++i) {
			result += delta;
			label.text = result.ToString ();
			yield return new WaitForSeconds (0.1f);
		}
		
		/*保证最后的数值正确*/
		result = start + addNum;
		label.text = result.ToString();

		StopCoroutine (JumpNumber());
	}
}
