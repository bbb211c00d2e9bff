using UnityEngine;
/// <summary>
/// Ties a walker of a day level to its traveller in TravellersGroup.
/// </summary>
public class CharacterStatusController : MonoBehaviour
{
    [SerializeField] private CharacterID _characterID;
    public CharacterID GetCharacterID => _characterID;
    public Vector3 GetPosition => transform.position;
    public CharacterStatus GetCharacterStatus() => TravellersGroup.Instance.GetTraveller(_characterID);
    public void SetIsSick()
    {
        GetCharacterStatus().SetIsSick();
    }
}
