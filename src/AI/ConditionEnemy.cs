/*
 * A condition that compares planar distances between the AI's player and every other player in the
 * room against a configured radius. Depending on the mode, it either requires someone within the
 * radius or requires that nobody is.
 */
using UnityEngine;

namespace AI
{
    public class ConditionEnemy:ConditionBase
    {
        private int _radius;
        private bool _isFound;

        public ConditionEnemy(string param):base(param)
        {
            string[] strs = CommonFunction.ParseString(param);
            if (strs != null && strs.Length>0 && !strs[0].Equals("null"))
            {
                // The first token is the radius and the second is a mode flag, where 1 means found
                // mode. The radius is squared once here so that checks compare squared distances.
                // Example: 5 becomes 25.
                _radius = int.Parse(strs[0]);
                _radius = _radius * _radius;
                _isFound = int.Parse(strs[1]) == 1 ? true : false;
            }
        }

        public override bool CheckCondition(PlayerCtrl ctrl)
        {
            // Every other player in the list is compared: in found mode any one within the radius
            // passes, otherwise any one within the radius fails; with none near, only the far mode passes.
            var list = RoomDataManager.instance.GetAllPlayerData();
            var count = list.Count;
            for (int i = 0; i < count; i++)
            {
                // Entries without a controller are skipped, and so is the AI's own controller.
                if (list[i].playerCtrl == null || list[i].playerCtrl == ctrl) continue;
                Vector3 p = list[i].playerCtrl.transform.position;
                // Only x and z count, so height is ignored. Example: offsets of 3 and 4 give 25,
                // which is not below a squared radius of 25, so a player exactly 5 units away is
                // outside the radius.
                float dis = Vector2.SqrMagnitude(new Vector2(ctrl.transform.position.x, ctrl.transform.position.z) - new Vector2(p.x, p.z));
                if (_isFound)
                {
                    if (dis < _radius)
                    {
                        return true;
                    }
                    else
                    {
                        continue;
                    }
                }
                else
                {
                    if (dis < _radius)
                    {
                        return false;
                    }
                    else
                    {
                        continue;
                    }
                }
            }
            return !_isFound;
        }
    }
}
