/*
 * What the current play session has already shown, set when a profile is loaded or created.
 */
public static class GameSession
{
	public static bool m_BankDialogTriggered = false;
	public static bool m_BankOpenedDialogTriggered = false;
	public static bool m_ToyDialogTriggered = false;
}
