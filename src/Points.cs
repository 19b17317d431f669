/*
 * Writes the player's points from DataManager's PlayerData into a text field every frame.
 */
using UnityEngine;
using TMPro;

public class Points : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI pointsText;

    private void Update() {
        pointsText.text = DataManager.Instance.PlayerData.points.ToString();
    }
}
