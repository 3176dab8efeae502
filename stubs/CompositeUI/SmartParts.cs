// Stand-in for the Composite UI Application Block's SmartParts namespace: only the members that
// CabDockableWindowWorkspace and its callers use.
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Microsoft.Practices.CompositeUI.SmartParts
{
    /// <summary>
    /// The settings a workspace shows a smart part with.
    /// </summary>
    public interface ISmartPartInfo
    {
        string Title { get; set; }
        string Description { get; set; }
    }

    public class SmartPartInfo : ISmartPartInfo
    {
        private string title;
        private string description;

        public string Title
        {
            get { return title; }
            set { title = value; }
        }
        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        /// <summary>
        /// Makes a new TSmartPartInfo with the source's Title and Description.
        /// </summary>
        public static TSmartPartInfo ConvertTo<TSmartPartInfo>(ISmartPartInfo source)
            where TSmartPartInfo : ISmartPartInfo, new()
        {
            TSmartPartInfo info = new TSmartPartInfo();
            info.Title = source.Title;
            info.Description = source.Description;
            return info;
        }
    }

    /// <summary>
    /// Keeps the smart parts shown in it and the active one, and hands each call on to the
    /// derived workspace.
    /// </summary>
    public abstract class Workspace<TSmartPart, TSmartPartInfo>
        where TSmartPartInfo : ISmartPartInfo, new()
    {
        private List<TSmartPart> smartParts = new List<TSmartPart>();
        private object activeSmartPart;

        public object ActiveSmartPart
        {
            get { return activeSmartPart; }
        }
        public ReadOnlyCollection<TSmartPart> SmartParts
        {
            get { return smartParts.AsReadOnly(); }
        }

        public void Show(object smartPart)
        {
            Show(smartPart, null);
        }
        /// <summary>
        /// A smart part already shown gets the settings and is activated; a new one is shown.
        /// </summary>
        public void Show(object smartPart, ISmartPartInfo smartPartInfo)
        {
            TSmartPart part = (TSmartPart)smartPart;
            TSmartPartInfo info = GetInfo(smartPartInfo);

            if (smartParts.Contains(part))
            {
                ApplySmartPartInfo(part, info);
                Activate(part);
            }
            else
            {
                smartParts.Add(part);
                OnShow(part, info);
                activeSmartPart = part;
            }
        }
        public void Activate(object smartPart)
        {
            OnActivate((TSmartPart)smartPart);
            activeSmartPart = smartPart;
        }
        public void Hide(object smartPart)
        {
            OnHide((TSmartPart)smartPart);
        }
        public void Close(object smartPart)
        {
            CloseInternal((TSmartPart)smartPart);
        }
        public void ApplySmartPartInfo(object smartPart, ISmartPartInfo smartPartInfo)
        {
            OnApplySmartPartInfo((TSmartPart)smartPart, GetInfo(smartPartInfo));
        }

        protected void CloseInternal(TSmartPart smartPart)
        {
            OnClose(smartPart);
            smartParts.Remove(smartPart);

            if (object.Equals(activeSmartPart, smartPart))
                activeSmartPart = null;
        }
        protected virtual TSmartPartInfo ConvertFrom(ISmartPartInfo source)
        {
            return SmartPartInfo.ConvertTo<TSmartPartInfo>(source);
        }

        protected abstract void OnShow(TSmartPart smartPart, TSmartPartInfo smartPartInfo);
        protected abstract void OnActivate(TSmartPart smartPart);
        protected abstract void OnHide(TSmartPart smartPart);
        protected abstract void OnClose(TSmartPart smartPart);
        protected abstract void OnApplySmartPartInfo(TSmartPart smartPart, TSmartPartInfo smartPartInfo);

        private TSmartPartInfo GetInfo(ISmartPartInfo smartPartInfo)
        {
            if (smartPartInfo == null)
                return new TSmartPartInfo();
            if (smartPartInfo is TSmartPartInfo)
                return (TSmartPartInfo)smartPartInfo;

            return ConvertFrom(smartPartInfo);
        }
    }
}
