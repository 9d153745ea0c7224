/*
 * Supplies a photo quest list and the map type of that list.
 */
using System.Collections.Generic;
namespace Telrinia
{
public interface IPhotoQuest
{
	List<PhotoQuest> GetQuestList();
	PhotoQuestMapType GetListMapType();
}
}
