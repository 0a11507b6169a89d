/*
 * Destroys its GameObject on the first frame in which its transform has no children.
 */
using UnityEngine;

public class CFX_AutodestructWhenNoChildren : MonoBehaviour
{
	private void Update ()
	{
		if(transform.GetChildCount()==0)
        {
			GameObject.Destroy(gameObject);
		}
	}

}
