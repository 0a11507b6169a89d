/*
 * Singleton manager with an Init that does nothing.
 */
using UnityEngine;

public class MgrInvite : BaseMgrSingleton<MgrInvite> {

    public void Init() {

    }
}
