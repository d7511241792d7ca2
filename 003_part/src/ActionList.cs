/*
 * Declares an empty MonoBehaviour, the type of CharacterData.actionCommandList.
 */
using UnityEngine;

[System.Serializable]
public class ActionList : MonoBehaviour
{
		
}
