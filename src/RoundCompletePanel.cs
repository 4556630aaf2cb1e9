/*
 * Rewrites the label with the gameplay manager's level number every time the panel is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class RoundCompletePanel : MonoBehaviour
{
    public Text RoundCompleteLabel;

    void Start()
    {

    }
    
    void Update()
    {
    }

    void OnEnable()
    {
        RoundCompleteLabel.text = "Round " + GameplayManager.Instance.LevelNumber.ToString() + " completed!";
    }
}
