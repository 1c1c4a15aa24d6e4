using SyroLio.Core;

namespace SyroLio.UI
{
    /// <summary>
    /// A view of an observable model: OnModelChanged runs on the update after the model is set, and
    /// when the model reports a change, also while the view is hidden.
    /// </summary>
    public abstract class UIViewWithModel<TModel> : UIView, Observer where TModel : Observable
    {
        private TModel _model;
        private bool _modelChanged;

        public TModel Model
        {
            get => _model;
            set
            {
                _model?.RemoveObserver(this);
                _model = value;
                _model?.AddObserver(this);
                _modelChanged = true;
            }
        }

        void Observer.OnObjectChanged(Observable observable)
        {
            _modelChanged = false;
            OnModelChanged();
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            if (_modelChanged)
            {
                _modelChanged = false;
                OnModelChanged();
            }
        }

        protected virtual void OnModelChanged()
        {
        }

        private void OnDestroy()
        {
            _model?.RemoveObserver(this);
        }
    }
}
