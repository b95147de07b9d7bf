/*
 * Text shown for an entity, which is either set directly, looked up from a resource key, or
 * produced by TextInvoker. The constructor subscribes to the localizer's LanguageChanged event,
 * and the handler re-resolves the text. Release must be called to unsubscribe; until then the
 * localizer's event keeps a reference to the component and keeps updating its text.
 */
using System;
using Microsoft.Xna.Framework;
using Froggy.Android.Entities.Systems;
using Froggy.Android.Localization;
using Froggy.Common.Localization;
using Xamarin.Forms;

namespace Froggy.Android.Entities.Components
{
    public class TextStringComponent:BaseEntityComponent,IScalable,IHasAlpha
    {
        private string _resourceStringKey;

       public TextStringComponent()
        {
            DependencyService.Get<ILocalize>().LanguageChanged+=OnLanguageChanged;
        }

        /// <summary>
        /// TextInvoker runs after the resource lookup, so when both are set the invoker's text
        /// wins.
        /// </summary>
        private void OnLanguageChanged(object sender, EventArgs args)
        {
                if (!string.IsNullOrWhiteSpace(ResourceStringKey))
                    Text = ResourceHelper.Localize(ResourceStringKey);
                if (TextInvoker != null)
                {
                    Text = TextInvoker.Invoke();
                }
        }

        /// <summary>Stops following the language: the entity has left its collection.</summary>
        public void Release()
        {
            DependencyService.Get<ILocalize>().LanguageChanged-=OnLanguageChanged;
        }
        [DependentComponent(IncludeProperties = true)]
        public PositionComponent PositionComponent { get;protected set; }

        [ComponentProperty]
        public string Text { get; set; }

        [ComponentProperty]
        public new Vector2 Offset { get; set; }

        [ComponentProperty]
        public TextAlignment Alignment { get; set; }

        /// <summary>
        /// Setting a key resolves its localized text at once. Later language changes refresh it
        /// through the handler.
        /// </summary>
        [ComponentProperty]
        public string ResourceStringKey
        {
            get { return _resourceStringKey; }
            set
            {
                _resourceStringKey = value;
                Text = string.Empty;
                Text = ResourceHelper.Localize(ResourceStringKey);
               
            }
        }

        public Func<string> TextInvoker { get; set; }

        [ComponentProperty]
        public Color Color { get; set; }

        public GameFont Font { get; set; }
        public Vector2 Scale { get; set; } = Vector2.One;
        public float Alpha { get; set; } = 1;
        public bool IsVisible { get; set; } = true;

        /// <summary>
        /// Same resolution as on a language change, for callers that need the text rebuilt on
        /// demand, for example when the invoker's source has changed.
        /// </summary>
        public void RefreshText()
        {
           
                if (!string.IsNullOrWhiteSpace(ResourceStringKey))
                    Text = ResourceHelper.Localize(ResourceStringKey);
            if (TextInvoker != null)
            {
                Text = TextInvoker.Invoke();
            }
        }
    }
}
