/*
 * Marks a component that steers the bread from a player's input (keyboard and mouse, gamepad,
 * touch).
 */
public interface IBreadController
{
}
