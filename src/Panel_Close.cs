/*
 * Runs the stored close callback at most once per assignment, then deactivates this GameObject.
 */
using System;
using UnityEngine;

public class Panel_Close : MonoBehaviour
{
    private Action PanelClose;

    public void moveCompleted()
    {
        if (PanelClose != null)
        {
            PanelClose();
            PanelClose = null;
        }
        gameObject.SetActive(false);
    }
}
