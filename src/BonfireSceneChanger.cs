/*
 * Opens a confirmation panel when the bonfire itself is clicked, unless a conversation is running
 * or the opening sequence has not finished. On a yes it plays the extinguish animation and loads
 * the next scene. IsShowingConfirmationScreen mirrors the panel's visibility, and the detector
 * reads it to block conversations. Start enables the bonfire animator after a random delay of 0.1
 * to 0.5 seconds.
 */
using System.Collections;
using UnityEngine;
public class BonfireSceneChanger : MonoBehaviour
{
    [SerializeField] private GameObject _bonfireConfirmation;
    [SerializeField] private Animator _bonfireAnimator;
    [SerializeField] private ConversationPresenter _conversationPresenter;
    [SerializeField] private InitializatorScene _initializatorScene;
    public bool IsShowingConfirmationScreen
    {
        get { return _bonfireConfirmation.activeInHierarchy; }
    }
    void Start()
    {
        Invoke(nameof(DelayAnimation), Random.Range(0.1f, 0.5f));
    }
    private void OnMouseUp()
    {
        if(_conversationPresenter.IsInConversation||!_initializatorScene.IsEndOfStartingScene)
        {
            return;
        }
        _bonfireConfirmation.SetActive(true);
    }
    public void OnConfirmationChangeScene(bool confirmation)
    {
        // The panel is hidden on either answer; only a yes goes on to the coroutine.
        _bonfireConfirmation.SetActive(false);
        if(!confirmation)
        {
            return;
        }
        StartCoroutine(nameof(ExtinguishBonfire));
    }
    private void DelayAnimation()
    {
        _bonfireAnimator.enabled = true;
    }
    private IEnumerator ExtinguishBonfire()
    {
        _bonfireAnimator.SetTrigger("Extinguish");
        yield return new WaitForSeconds(1f);
        int night = SaveManager.Instance.GetInt(SaveKeys.KEY_NIGHT);
        // Waits one second for the animation, then reads the saved night. Night 2 loads
        // ThanksForPlaying; any other night n loads Level_Day_(n+1), so night 0 loads Level_Day_1.
        SceneChanger.Instance.LoadScene(night==2?"ThanksForPlaying":("Level_Day_" + (night + 1)));
    }
}
