/*
 * Base for components that keeps the concrete FroggyGame, so subclasses use its members without
 * casting.
 */
using Microsoft.Xna.Framework;

namespace Froggy.Android.Components
{
    /// <summary>
    /// Общий класс для компанентов
    /// </summary>
    public abstract class EngineComponent: GameComponent
    {
        protected FroggyGame Game { get;}

        protected EngineComponent(FroggyGame game):base(game)
        {
            this.Game = game;
        }
    }
}
