/*
 * Stores the MgrMain reference passed to Init; its OnUpdate does nothing.
 */
using UnityEngine;

public class MgrInputController : BaseMgrSingleton<MgrInputController> {
    Vector3 PressPos;
    Vector3 UpPos;
    SliderControl sliderControl;
    float YOffset;

    bool isPress;
    public MgrMain mgrMain;

    public void Init(MgrMain _mgrMain) {
        mgrMain = _mgrMain;
    }

    public void OnUpdate() {

    }

}
