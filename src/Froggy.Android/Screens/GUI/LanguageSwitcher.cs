/*
 * Shows a flag button that cycles the app's locale through every culture with its own resource
 * set, plus a text entity that shows the language name. Create must run first: it builds the
 * static list of culture names and flag textures, builds the switcher, places both entities and
 * points the static index at the current culture. Each click or touch calls Switch, which moves
 * the shared index, swaps the flag, sets the locale through the ILocalize dependency service,
 * plays the bubble animation and then runs the caller's callback. The list and index are static,
 * so all switchers share them and the latest Create call sets them.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Froggy.Android.Entities;
using Froggy.Android.Entities.Components;
using Froggy.Android.Entities.Systems;
using Froggy.Android.Managers;
using Froggy.Android.Localization;
using Froggy.Common.Localization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using MonoGame.Extended.Screens;
using MonoGame.Extended.TextureAtlases;
using Xamarin.Forms;

namespace Froggy.Android.Screens.GUI
{
    public class LanguageSwitcher : GUIElement
    {
        private readonly Entity _entity;
        private readonly Entity _textEntity;
        private readonly Action _clickCallback;
        /// <summary>
        /// Culture name and flag texture pairs, in the order the flags resolver returned them; that
        /// order is the order Switch steps through.
        /// </summary>
        private static List<KeyValuePair<string, Texture2D>> _textures;
        private static int _currentLangIndex;
        private static Texture2D CurrentTexture => _textures.ElementAt(_currentLangIndex).Value;

        public void Switch()
        {
            // Wraps to the first entry after the last, so with three languages the index runs 0,
            // 1, 2, 0.
            _currentLangIndex++;
            if (_currentLangIndex > _textures.Count() - 1)
                _currentLangIndex = 0;
            
            _entity.GetFirstComponent<SpriteComponent>().TextureRegion = new TextureRegion2D(CurrentTexture);

            var localeTag = _textures.ElementAtOrDefault(_currentLangIndex).Key;
            // A bare zh key is turned into zh-CN before the CultureInfo is built; every other key
            // is used as it stands.
            DependencyService.Get<ILocalize>().SetLocale(new CultureInfo(localeTag == "zh" ? "zh-CN" : localeTag));
            
            _entity.GetFirstComponent<BubbleAnimatorComponent>().Play();
            // The callback runs last, after the new locale is already set.
            _clickCallback();
        }

        /// <summary>
        /// Private, so it is reached only through Create, which has to fill _textures first because
        /// the sprite below is built from CurrentTexture.
        /// </summary>
        private LanguageSwitcher(Entity entity, Entity textEntity, Action clickCallback, Screen screen) : base(entity)
        {
            _entity = entity;
            _textEntity = textEntity;
            _clickCallback = clickCallback;
            Entity.AttachComponent(new PositionComponent());
            Entity.AttachComponent(new SpriteComponent(CurrentTexture));
            Entity.AttachComponent(new HoverFadeComponent());
            Entity.AttachComponent(new MouseListenerComponent(Switch, screen));
            Entity.AttachComponent(new TouchListenerComponent(Switch, screen));
            Entity.AttachComponent(new BubbleAnimatorComponent(1, 3.6f, null, 0.6f, 0.1f));

            // The label reads the LangName resource key instead of holding fixed text.
            _textEntity.AttachComponent(new TextStringComponent
                {Color = Color.White, Alignment = TextAlignment.Left, ResourceStringKey = "LangName"});

            _textEntity.AttachComponent(new PositionComponent());
        }

        /// <summary>
        /// Gathers every culture for which the resource manager yields a resource set without
        /// trying parent cultures, skips cultures that throw CultureNotFoundException, and drops
        /// the invariant culture at the end.
        /// </summary>
        public static CultureInfo[] AllLangs()
        {
            List<CultureInfo> infos = new List<CultureInfo>();
            foreach (var c in CultureInfo.GetCultures(CultureTypes.AllCultures))
            {
                try
                {
                    if (ResourceHelper.ResourceManager.GetResourceSet(c, true, false) == null) continue;
                    infos.Add(c);
                }
                catch (CultureNotFoundException)
                {
                }
            }

            return infos.Except(new[] {CultureInfo.InvariantCulture}).ToArray();
        }

        public static LanguageSwitcher Create(Entity entity, Entity textEntity, Texture2D bubble,
            Func<IEnumerable<string>, IDictionary<string, Texture2D>> flagsResolver,
            Vector2 position, Action clickCallback, Screen screen)
        {
            // Culture names such as en are what the resolver gets to look up the flag textures.
            var imageNames = AllLangs().Select(x => x.ToString()).ToArray();
            _textures = flagsResolver(imageNames).ToList();
            LanguageSwitcher languageSwitcher = new LanguageSwitcher(entity, textEntity, clickCallback, screen);
            languageSwitcher.Entity.GetFirstComponent<PositionComponent>().Position = position;
            // The language name sits 70 units right of and 15 units above the switcher's position.
            textEntity.GetFirstComponent<PositionComponent>().Position = position + new Vector2(70, -15);
            languageSwitcher.Entity.GetFirstComponent<SpriteComponent>().RevalBoundings();

            // The index is the current culture's position in imageNames but is then used on
            // _textures, so the resolver's entries are expected in the same order as the names.
            _currentLangIndex = imageNames.ToList().IndexOf(DependencyService.Get<ILocalize>().GetCurrentCultureInfo().ToString());
            entity.GetFirstComponent<SpriteComponent>().TextureRegion = new TextureRegion2D(CurrentTexture);
            return languageSwitcher;
        }
    }
}
