/*
 * A toolbar container that keeps its selectable children in insertion order and marks at most one
 * of them, chosen by index, with the "selected" class.
 */
using System.Collections.Generic;
using UnityEngine.UIElements;

namespace VisualElements
{
    public class ToolbarElement : VisualElement
    {
        public new class UxmlFactory : UxmlFactory<ToolbarElement>
        { }

        private readonly List<VisualElement> selectableElements = new List<VisualElement>();

        public void AddSelectableElementToArray(VisualElement element)
        {
            selectableElements.Add(element);
            Add(element);
        }

        /// <summary>
        /// An index outside 0..Count-1 removes the class from every element.
        /// </summary>
        public void SelectByIndex(int index)
        {
            for (int i = 0; i < selectableElements.Count; i++)
            {
                if (i == index)
                    selectableElements[i].AddToClassList("selected");
                else
                    selectableElements[i].RemoveFromClassList("selected");
            }
        }
    }
}
