/*
 * Shows a capture point's progress as three fill images and a center image, one fill per team.
 * Start waits for the local player, maps team IDs 1 to 3 to images and light prefabs based on that
 * player's side, then seeds each team's progress from room data. Init must have supplied the
 * CaptureFlagSystem before Start gets past its wait. SetPoint animates fills through DOTween and
 * switches between the nobody and hasbody roots. Reaching 10 points enters the captured state,
 * which sets InCapture, recolors everything and swaps lights until a reset to nobody.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Photon;
using DG.Tweening;

public class TowerPointCtrl : UnityEngine.MonoBehaviour { // qualified: with "using Photon;" the bare name is ambiguous with Photon.MonoBehaviour

    public Image Team_1_PointImage;
    public Image Team_2_PointImage;
    public Image Team_3_PointImage;

    /// <summary>
    /// Keyed by team ID; which Image a key gets depends on the local side, e.g. for side 2 team 1
    /// drives Team_2_PointImage.
    /// </summary>
    private Dictionary<int, Image> TowerDic = new Dictionary<int, Image>();

    public Image CenterTower_Image;

    public Transform nobodyRoot_Trans;

    public Transform hasbodyRoot_Trans;


    private CaptureFlagSystem myFlagSystem;

    /// <summary>
    /// One fill tween per team key, kept so a running tween can be killed before a new one targets
    /// the same fillAmount.
    /// </summary>
    private Dictionary<int, Tweener> allTowerTweener = new Dictionary<int, Tweener>();

    [HideInInspector]
    public bool InitDown;
    [HideInInspector]
    public bool InCapture;
    /// <summary>
    /// Light prefab per team key, filled in the same side-dependent order as TowerDic.
    /// </summary>
    private Dictionary<int, GameObject> towerLightPrefab_Dic = new Dictionary<int, GameObject>();
    IEnumerator Start()
    {
        // Wait until local player was instacntiate 
        while (PlayerCtrl.LocalPlayerInstance == null)
        {
            yield return new WaitForEndOfFrame();
        }



        // Only sides 1 to 3 fill the maps, and SetPoint indexes keys 1 to 3 directly.
        switch (PlayerCtrl.LocalPlayerInstance.SideID)
        {
            case 1:
                TowerDic.Add(1, Team_1_PointImage);
                TowerDic.Add(2, Team_2_PointImage);
                TowerDic.Add(3, Team_3_PointImage);

                towerLightPrefab_Dic.Add(1, myFlagSystem.TowerLight_Green);
                towerLightPrefab_Dic.Add(2, myFlagSystem.TowerLight_Red);
                towerLightPrefab_Dic.Add(3, myFlagSystem.TowerLight_Purple);

                break;
            case 2:
                TowerDic.Add(1, Team_2_PointImage);
                TowerDic.Add(2, Team_1_PointImage);
                TowerDic.Add(3, Team_3_PointImage);

                towerLightPrefab_Dic.Add(1, myFlagSystem.TowerLight_Red);
                towerLightPrefab_Dic.Add(2, myFlagSystem.TowerLight_Green);
                towerLightPrefab_Dic.Add(3, myFlagSystem.TowerLight_Purple);
                break;
            case 3:
                TowerDic.Add(1, Team_3_PointImage);
                TowerDic.Add(2, Team_2_PointImage);
                TowerDic.Add(3, Team_1_PointImage);

                towerLightPrefab_Dic.Add(1, myFlagSystem.TowerLight_Purple);
                towerLightPrefab_Dic.Add(2, myFlagSystem.TowerLight_Red);
                towerLightPrefab_Dic.Add(3, myFlagSystem.TowerLight_Green);
                break;
        }


        // Both roots start hidden so the activeSelf checks in SetPoint decide which one appears.
        nobodyRoot_Trans.gameObject.SetActive(false);
        hasbodyRoot_Trans.gameObject.SetActive(false);
        //Init Base data.
        //1 Team
        bool needRetrunToNobody = true;
        Dictionary<int, int> tempDic = PhotonNetwork.room.GetCaptureFlagTime_Dic(1);
        if (tempDic.ContainsKey(myFlagSystem.flagNum))
        {
            SetPoint(1, tempDic[myFlagSystem.flagNum], false);
            needRetrunToNobody = false;
        }
        else
        {
            SetPoint(1, 0, true);
        }

        tempDic = PhotonNetwork.room.GetCaptureFlagTime_Dic(2);

        if (tempDic.ContainsKey(myFlagSystem.flagNum))
        {
            SetPoint(2, tempDic[myFlagSystem.flagNum], false);
            needRetrunToNobody = false;
        }
        else
        {
            // E.g. team 1 has 4 points and team 2 has none: this passes false, so team 1's fill
            // and the hasbody root stay as set.
            SetPoint(2, 0, needRetrunToNobody);
        }

        tempDic = PhotonNetwork.room.GetCaptureFlagTime_Dic(3);
        if (tempDic.ContainsKey(myFlagSystem.flagNum))
        {
			SetPoint(3, tempDic[myFlagSystem.flagNum], false);
        }
        else
        {
			SetPoint(3, 0, needRetrunToNobody);
        }



        InitDown = true;
    }

    void Update()
    {

    }

    public void Init(CaptureFlagSystem cfs)
    {
        myFlagSystem = cfs;
    }

    /// <summary>
    /// A point of zero or less hides the hasbody root and, with returnToNobody, fully resets. A
    /// positive point animates fills toward GetFillAmount(point) over 0.5 seconds.
    /// </summary>
    public void SetPoint(int teamID, int point, bool returnToNobody = false)
    {
        if (point <= 0)
        {

            // Reset: leave capture, stop every tween, snap all fills to the empty 0.5 value, and
            // show only the white light.
            if (returnToNobody)
            {
                InCapture = false;
                for (int i = 1; i <= 3; i++)
                {
                    if (allTowerTweener.ContainsKey(i) && allTowerTweener[i].IsPlaying())
                    {
                        allTowerTweener[i].Kill();
                    }
                    TowerDic[i].fillAmount = GetFillAmount(0);
                }
                //关闭灯光
                foreach (int key in towerLightPrefab_Dic.Keys)
                {
                    CommonFunction.SetObjActive(towerLightPrefab_Dic[key], false);
                }
                myFlagSystem.TowerLight_White.SetActive(true);

                if (!nobodyRoot_Trans.gameObject.activeSelf)
                {
                    nobodyRoot_Trans.gameObject.SetActive(true);
                }
            }

            if (hasbodyRoot_Trans.gameObject.activeSelf)
            {
                hasbodyRoot_Trans.gameObject.SetActive(false);
            }
        }
        else
        {
            // Leaving the nobody state restores each team's own color and a white center, undoing
            // colors left by an earlier capture.
            if (nobodyRoot_Trans.gameObject.activeSelf)
            {
                nobodyRoot_Trans.gameObject.SetActive(false);
                TowerDic[1].color = BaseMgrSingleton<MgrTeam>.Instance.HexToColor(LaunchManager.instance.teamColor_Dic[1]);
                TowerDic[2].color = BaseMgrSingleton<MgrTeam>.Instance.HexToColor(LaunchManager.instance.teamColor_Dic[2]);
                TowerDic[3].color = BaseMgrSingleton<MgrTeam>.Instance.HexToColor(LaunchManager.instance.teamColor_Dic[3]);
                CenterTower_Image.color = Color.white;
            }

            if (!hasbodyRoot_Trans.gameObject.activeSelf)
            {
                hasbodyRoot_Trans.gameObject.SetActive(true);
            }

            // An unknown teamID animates nothing, but the roots above have already switched.
            if (TowerDic.ContainsKey(teamID))
            {
                // While captured, all three fills follow the same point so the tower looks
                // uniformly filled.
                if (InCapture)
                {
                    if (allTowerTweener.ContainsKey(1))
                    {
                        if (allTowerTweener[1].IsPlaying())
                        {
                            allTowerTweener[1].Kill();
                        }

                        allTowerTweener[1] = DOTween.To(() => TowerDic[1].fillAmount, x => TowerDic[1].fillAmount = x, GetFillAmount(point), 0.5f);

                    }
                    else
                    {
                        allTowerTweener.Add(1, DOTween.To(() => TowerDic[1].fillAmount, x => TowerDic[1].fillAmount = x, GetFillAmount(point), 0.5f));
                    }

                    if (allTowerTweener.ContainsKey(2))
                    {
                        if (allTowerTweener[2].IsPlaying())
                        {
                            allTowerTweener[2].Kill();
                        }

                        allTowerTweener[2] = DOTween.To(() => TowerDic[2].fillAmount, x => TowerDic[2].fillAmount = x, GetFillAmount(point), 0.5f);

                    }
                    else
                    {
                        allTowerTweener.Add(2, DOTween.To(() => TowerDic[2].fillAmount, x => TowerDic[2].fillAmount = x, GetFillAmount(point), 0.5f));
                    }

                    if (allTowerTweener.ContainsKey(3))
                    {
                        if (allTowerTweener[3].IsPlaying())
                        {
                            allTowerTweener[3].Kill();
                        }

                        allTowerTweener[3] = DOTween.To(() => TowerDic[3].fillAmount, x => TowerDic[3].fillAmount = x, GetFillAmount(point), 0.5f);
                    }
                    else
                    {
                        allTowerTweener.Add(3, DOTween.To(() => TowerDic[3].fillAmount, x => TowerDic[3].fillAmount = x, GetFillAmount(point), 0.5f));
                    }
                }
                else
                {
                    if (allTowerTweener.ContainsKey(teamID))
                    {
                        if (allTowerTweener[teamID].IsPlaying())
                        {
                            allTowerTweener[teamID].Kill();
                        }

                        allTowerTweener[teamID] = DOTween.To(() => TowerDic[teamID].fillAmount, x => TowerDic[teamID].fillAmount = x, GetFillAmount(point), 0.5f);

                    }
                    else
                    {
                        allTowerTweener.Add(teamID, DOTween.To(() => TowerDic[teamID].fillAmount, x => TowerDic[teamID].fillAmount = x, GetFillAmount(point), 0.5f));
                    }
                }
            }


        }


        // Runs once per capture, because InCapture blocks repeats until a reset clears it.
        if (!InCapture && point == 10)
        {
            InCapture = true;
            PlayerCtrl.LocalPlayerInstance.CreateOneHitEffect(myFlagSystem.transform.position, HitPoolType.CaptureTowerLight);
            //全部塔都至满值
            Color tempColor = BaseMgrSingleton<MgrTeam>.Instance.HexToColor(LaunchManager.instance.teamColor_Dic[teamID]);
            // Fills snap to the full 0.82 value directly instead of tweening.
            TowerDic[1].fillAmount = GetFillAmount(10);
            TowerDic[2].fillAmount = GetFillAmount(10);
            TowerDic[3].fillAmount = GetFillAmount(10);

            TowerDic[1].color = tempColor;
            TowerDic[2].color = tempColor;
            TowerDic[3].color = tempColor;
            CenterTower_Image.color = tempColor;


            if (myFlagSystem.TowerLight_White.activeSelf)
            {
                myFlagSystem.TowerLight_White.SetActive(false);
            }


            if (!myFlagSystem.InCapturedLight.activeSelf)
            {
                // A coroutine cannot start on an inactive GameObject, so the light is switched on
                // immediately in that case.
                if (gameObject.activeSelf)
                {
                    StartCoroutine(DelayActive());
                }
                else
                {
                    myFlagSystem.InCapturedLight.SetActive(true);
                }
            }

            foreach (int key in towerLightPrefab_Dic.Keys)
            {
                // Only the capturing team's light stays on.
                CommonFunction.SetObjActive(towerLightPrefab_Dic[key], (key == teamID));
            }

        }

    }

    /// <summary>
    /// Turns on the captured light 0.7 seconds after capture.
    /// </summary>
    private IEnumerator DelayActive()
    {
        yield return new WaitForSeconds(0.7f);
        myFlagSystem.InCapturedLight.SetActive(true);

    }

    void OnDisable()
    {
        // Disabling the object stops DelayActive, so a light still waiting on that delay is
        // switched on here.
        if (InCapture && !myFlagSystem.InCapturedLight.activeSelf)
        {
            myFlagSystem.InCapturedLight.SetActive(true);
        }
    }
  

    /// <summary>
    /// Maps 0 to 10 points linearly onto 0.5 to 0.82, e.g. 5 gives 0.5 + 0.5 × 0.32 = 0.66. Nothing
    /// clamps the input, so 15 gives 0.98.
    /// </summary>
    public float GetFillAmount(int point)
    {
        float temp = 0.5f;
        temp += (1.0f * point / 10.0f) * (0.82f - 0.5f);

        return temp;
    }
}
