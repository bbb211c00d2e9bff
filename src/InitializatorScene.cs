/*
 * Runs the opening sequence of the bonfire scene. Start works out the night and saves progress,
 * then has the detector load that night's partners. A coroutine fades the night title in, holds it
 * two seconds, fades it out, then fades the scene image from opaque to clear. When that fade ends,
 * the first night forces a talk with the coyote partner. Only then does IsEndOfStartingScene turn
 * true, which other components check before allowing clicks or conversations.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
public class InitializatorScene : MonoBehaviour
{
    [SerializeField] private BonfireCharacterDetector _characterDetector;
    [SerializeField] private ConversationPartner _conversationCoyote;
    [SerializeField] private TextMeshProUGUI _nightMessage;
    [SerializeField] private GameObject _blackWallNightMessage;
    private int _night;
    private bool _endOfStartingScene;
    public bool IsEndOfStartingScene
    {
        get { return _endOfStartingScene; }
    }
    private void Start()
    {
       
        _endOfStartingScene = false;
        // Starts the scene image fully opaque; the ?. skips this when no fade controller exists.
        FindObjectOfType<FadeImageSceneChanger>()?.SetImageFade(1);
        _night = GetNight();
        _characterDetector.LoadData(_night);
        StartCoroutine(nameof(ShowAnimation));
        
    }
    
    private IEnumerator ShowAnimation()
    {
        _blackWallNightMessage.SetActive(true);
        Color initialColor = new Color(Color.white.r, Color.white.g, Color.white.b, 0);
        _nightMessage.color = initialColor;

        Color targetColor = new Color(initialColor.r, initialColor.g, initialColor.b, 1f);
        float elapsedTime = 0f;
        float fadeDuration = 1f;
        // Night 1 gives Segunda noche...; nights above 2 fall to the default word.
        _nightMessage.text = GetNightForMessage() + "noche...";
        while (elapsedTime < fadeDuration)
        {
            elapsedTime += Time.deltaTime;
            // On the last frame the ratio can pass 1, which Color.Lerp clamps; the assignment
            // after the loop then sets the exact target.
            _nightMessage.color = Color.Lerp(initialColor, targetColor, elapsedTime / fadeDuration);
            yield return null; // Esperar un frame antes de continuar
        }

        _nightMessage.color = targetColor;
        yield return new WaitForSeconds(2);
        elapsedTime = 0;
        while (elapsedTime < fadeDuration)
        {
            elapsedTime += Time.deltaTime;
            _nightMessage.color = Color.Lerp(targetColor, initialColor, elapsedTime / fadeDuration);
            yield return null; // Esperar un frame antes de continuar
        }
        _nightMessage.gameObject.SetActive(false);
        _blackWallNightMessage.SetActive(false);
        FindObjectOfType<FadeImageSceneChanger>()?.DoFadeForImage(0, EndOfFade);
    }
    private string GetNightForMessage()
    {
        switch (_night)
        {
            case 0: return "Primera ";
            case 1: return "Segunda ";
            case 2: return "Tercera ";
            default: return "Ultima ";
        }
    }
    private void EndOfFade()
    {
        if (_night == 0)
        {
            // Loading again resets the coyote's talked flag, so the forced talk plays its night
            // dialogue. The forced talk leaves the detector busy, so setting the flag below does
            // not open other talks until it ends.
            _conversationCoyote.LoadData(_night, TravellersGroup.Instance.GetAllTravellers());
            _characterDetector.ForceConversation(_conversationCoyote);
        }
        _endOfStartingScene = true;
        

    }
    private int GetNight()
    {
        // With no save manager, the night is 0 and nothing is saved.
        if (SaveManager.Instance == null)
        {
            return 0;
        }
        int night = SaveManager.Instance.GetInt(SaveKeys.KEY_NIGHT);
        if (SceneChanger.Instance.HasPreviousScene())
        {
            // Only a return from the day level numbered one above the saved night advances it. A
            // saved 0 with Level_Day_1 as the previous scene becomes night 1; any other previous
            // scene keeps the saved value.
            if(SceneChanger.Instance.IsPreviousScene("Level_Day_"+(night+1)))
            {
                night++;
                SaveManager.Instance.SaveInt(SaveKeys.KEY_NIGHT, night);
            }
            
        }
        // Travellers and inventory are saved first, then everything is written in one call.
        TravellersGroup.Instance.SaveDataTravellers();
        Inventory.Instance.SaveInventory();
        SaveManager.Instance.SaveAllData();
        return night;

    }
}
