/*
 * Pairs a base operation code with a sub-operation code, both given to the constructor.
 */
using IO.Operations;

public class ProtocolCheck
{
	public MyOperationCode BaseOperationCode;

	public MySubOperationCode subOperationCode;

	public ProtocolCheck(MyOperationCode _BaseOperationCode, MySubOperationCode _subOperationCode)
	{
		BaseOperationCode = _BaseOperationCode;
		subOperationCode = _subOperationCode;
	}
}
