/*
 * Base for views bound to data of type T: Show stores the data and activates the GameObject, and
 * Hide clears the data and deactivates it. The IView entry points cast with as, so data of another
 * type arrives as null, and destroying the view also runs Hide.
 */
using UnityEngine;

namespace Veltevia.Ui
{
    public abstract class View<T> : MonoBehaviour, IView where T : class
   {
        protected View()
        {
        }

        void IView.Show(object data)
        {
            this.Show(data as T);
        }

        void IView.Hide()
        {
            this.Hide();
        }

        protected T Target { get; set; }


        public virtual void Show(T data)
        {
            this.Target = data;
            this.gameObject.SetActive(true);
        }

        public virtual void Hide()
        {
            this.Target = null;
            this.gameObject.SetActive(false);
        }

        protected virtual void Awake()
        {
        }

        protected virtual void OnDestroy()
        {
            this.Hide();
        }
   }
}
