/*
 * UI references for one player ranking row: first-place image, rank, name and experience.
 */
using UnityEngine;
using UnityEngine.UI;

public class WndPlayerRankMono : BaseMono {
    public GameObject rankFirstImage;
    public Text playerRankTxt;
    public Text playerNameTxt;
    public Text playerExpTxt;
}
