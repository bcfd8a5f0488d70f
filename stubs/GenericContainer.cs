// Stand-in for the host CMS's GenericContainer<TOwner>, which can't be had here: only the members
// that the versioning controls use.
namespace Telerik.Cms.Web.UI
{
    using System;
    using System.Collections.Generic;
    using System.Web.UI;

    /// <summary>
    /// Naming container of a control's template, knowing the control that owns it.
    /// </summary>
    public class GenericContainer<TOwner> : Control, INamingContainer where TOwner : Control
    {
        private readonly TOwner owner;

        public GenericContainer(TOwner owner)
        {
            this.owner = owner;
        }

        public TOwner Owner
        {
            get { return this.owner; }
        }

        /// <summary>
        /// Gets the first control in the container that is a <typeparamref name="T"/>; throws when there is none.
        /// </summary>
        public T FindRequiredControl<T>() where T : class
        {
            T control = ControlHelper.GetControl(this, typeof(T)) as T;
            if (control == null)
            {
                throw new InvalidOperationException(string.Format("The template of {0} must hold a {1}.", this.owner.ID, typeof(T).Name));
            }
            return control;
        }

        /// <summary>
        /// Gets the controls in the container that are a <typeparamref name="T"/>, by their IDs.
        /// </summary>
        public Dictionary<string, Control> FindControls<T>()
        {
            Dictionary<string, Control> found = new Dictionary<string, Control>();
            foreach (Control control in ControlHelper.Descendants(this))
            {
                if (control is T && control.ID != null && !found.ContainsKey(control.ID))
                {
                    found.Add(control.ID, control);
                }
            }
            return found;
        }
    }
}
