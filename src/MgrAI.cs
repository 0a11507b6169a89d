/*
 * Holds a list of BaseAI components, which the constructor creates empty.
 */
using System.Collections.Generic;

public class MgrAI
{
	public List<BaseAI> aiList;
	public MgrAI()
	{
		aiList = new List<BaseAI>();
	}

	public void ADDAi(PlayerCtrl _playerCtrl)
	{
	}
}
