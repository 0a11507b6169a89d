/// <summary>
/// Holds one owned expression's id, owner user id and created time, and on construction looks up
/// its reference entry by id.
/// </summary>
public class ExpressionInfo {
    public int expressionId;
    public int userId;
    public int created;

    public RefExpression refExpression;

    public ExpressionInfo(int _expressionId, int _userId, int _created) {
        expressionId = _expressionId;
        userId = _userId;
        created = _created;

        refExpression = RefExpressionList.Instance.GetExpressionByExpressionId(expressionId);
    }
}
