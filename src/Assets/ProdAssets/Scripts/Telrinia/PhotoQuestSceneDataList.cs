/*
 * Builds section and cell data for the photo quest list, keeping lists whose map type is Anywhere
 * or whose map the player has opened. Section indices are assigned after filtering, so they run
 * contiguously through the shown list. Each cell carries its (section, cell) index pair, and each
 * section estimates its height for the scroll layout.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Eppy;

namespace Telrinia
{
    public class PhotoQuestSceneDataList
    {
        private List<SectionData> Sections;

        public static PhotoQuestSceneDataList NewList()
        {
            var sections = PhotoQuestList.QuestLists
                .Where(x => x.GetListMapType() == PhotoQuestMapType.Anywhere || PlayerCoreEntityModel.Instance.IsOpenedMap(x.GetListMapType().ToMapType().Value))
                .Select((questList, sectionIndex) =>
            {
                var cells = questList.GetQuestList().Select((quest, cellIndex) =>

                new CellData
                {
                    Index = new Tuple<int, int>(sectionIndex, cellIndex),
                    QuestData = quest,
                }
                ).ToList();
                return new SectionData
                {
                    Index = sectionIndex,
                    SectionType = questList.GetListMapType(),
                    Cells = cells
                };
            }).ToList();

            return new PhotoQuestSceneDataList { Sections = sections };
        }

        public int Count()
        {
            return Sections.Count;
        }

        public SectionData GetSection(int index)
        {
            return Sections[index];
        }

        public class SectionData
        {
            public int Index;
            public PhotoQuestMapType SectionType;
            public List<CellData> Cells;

            // シーンで動的にありうる調整可能なのはセクションの高さ分。
            public float GetExpectedSectionHeight()
            {
                var titleHeight = 40.0f;
                // Four cells fit per row at 90 units each, plus a 40-unit title. For example, 5
                // cells give Ceil(1.25)=2 rows, so 40+180=220; 0 cells give just 40.
                var rowHeight = Mathf.Ceil(Cells.Count / 4.0f) * 90.0f;

                return titleHeight + rowHeight;
            }
        }

        public class CellData
        {
            public Tuple<int, int> Index;
            public PhotoQuest QuestData;
        }
    }
}
