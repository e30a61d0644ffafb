/*
 * Shows, in a TextMesh, the favorite degree of the character named by CharacterName; the character
 * is fetched on enable and the text is redrawn every frame.
 */
using UnityEngine;

public class Heart : MonoBehaviour
{
    public Character cha;

    public TextMesh text;

    public string CharacterName;

    private void OnEnable()
    {
        cha = CharacterManager.Instance.GetCharacter(CharacterName);
    }

    private void Update()
    {
        text.text = cha.relationshipAndFavorite.GetFavoriteDegree.ToString();
    }
}
