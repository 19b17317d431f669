/*
 * Shows LevelManager's static level number in a text field, rewritten every frame.
 */
using UnityEngine;
using TMPro;

public class Level : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI levelText;

    void Update()
    {
        levelText.text = LevelManager.levelNumber.ToString();
    }
}
