/*
 * Shows a damage number at a world position, styled for a character or an enemy.
 */
using UnityEngine;
namespace Telrinia
{
public interface RoomDamagePopUpTextGeneratable
{
	void Popup(int number, Vector3 popupPosition, RoomDamagePopupTextType textType);
}
public enum RoomDamagePopupTextType
{
	Character = 0,
	Enemy = 1,
}
}
