/*
 * Runs an in-game console as a MonoBehaviour. Each frame it toggles visibility on the activate
 * keys and feeds typed text into the input panel. It offers autocomplete from registered command
 * names and scrolls through previously entered commands. On enter, it splits the line into a
 * command name and arguments, runs the matching ConsoleCommand and appends the outcome to an
 * output log that is redrawn every visible frame. Commands live in a lookup keyed by lowercased
 * name, and Help is registered in the constructor.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Engine.Input.Devices;
using System.Text.RegularExpressions;
using System.Linq;
using System.Text;
using Engine.Input;

public sealed class DebugConsole : MonoBehaviour
{
	public GameObject ConsoleUIRoot;
	public DebugConsoleInputPanel InputPanel;
	public DebugConsoleOutputPanel OutputPanel;
	public DebugConsoleOutputPanel AutoCompletePanel;

    //state:
    public bool m_visible = true;
    /// <summary>
    /// The setter also switches ConsoleUIRoot when it is assigned, and always switches InputPanel,
    /// so InputPanel must be assigned before Visible is set.
    /// </summary>
    public bool Visible 
    {
        get { return m_visible; } 
        set
        {
            m_visible = value;
			if(ConsoleUIRoot != null)
	            ConsoleUIRoot.SetActive (Visible);

            InputPanel.gameObject.SetActive(value);
        }
    }

    public KeyMappings ActionKeys;

    private List<string> m_autocompleteOptions = new List<string>();
    /// <summary>
    /// Holds the registered command name that the current input starts with, or empty when there is
    /// none. It is recomputed every visible frame.
    /// </summary>
    private string m_legitimateCommand = string.Empty;

    /// <summary>
    /// Created in Start without wrap. Because history is stored newest first, MoveNext goes to
    /// older entries and MovePrev goes to newer ones.
    /// </summary>
    private BidirectionalListEnumerator<string> m_commandHistoryEnumerator;
    /// <summary>
    /// The newest command is at index 0, because entries are inserted at the front.
    /// </summary>
    private List<string> m_commandStringHistory = new List<string>();

    private Dictionary<string, ConsoleCommand> m_commandLUT = new Dictionary<string, ConsoleCommand>();
    private List<string> m_outputLog = new List<string>();

	private Engine.Input.IInputContext _input;

	[Serializable]
	public class KeyMappings
    {
        public List<KeyCode> ActivateToggle = new List<KeyCode>(){KeyCode.BackQuote};

        public List<KeyCode> ScrollUpKeys = new List<KeyCode>() {KeyCode.UpArrow};        
        public List<KeyCode> ScrollDownKeys = new List<KeyCode>() {KeyCode.DownArrow};
        public List<KeyCode> AutocompleteKeys = new List<KeyCode>(){KeyCode.Tab};

        /// <summary>
        /// Used to strip the characters typed by the console's own action keys out of the frame's
        /// text.
        /// </summary>
        public IEnumerable<KeyCode> AllKeys
        {
            get
            {
                List<KeyCode> keys = new List<KeyCode>();
                keys.AddRange(ActivateToggle);
                keys.AddRange(ScrollUpKeys);
                keys.AddRange(ScrollDownKeys);
                keys.AddRange(AutocompleteKeys);
                return keys;
            }
        }
    }

	public DebugConsole()
	{
		// Registering Help here puts it in the lookup before any other command is added.
		HelpCommand command = new HelpCommand(this); 
		AddCommand("Help", command);
	}

    void Start()
    {
		_input = GetComponent<InputInterface> ().Context<DebugConsoleInputContext>();
        // Without wrap, scrolling stops at the oldest and newest entries instead of cycling.
        m_commandHistoryEnumerator = new BidirectionalListEnumerator<string>(m_commandStringHistory);

        // ConsoleUIRoot must be assigned here, because unlike the Visible setter this line does
        // not check it for null.
        Visible = ConsoleUIRoot.activeInHierarchy;
        // Runs one frame of logic right away, so the panels are populated on the first frame.
        Update();
    }

    public void AddCommand(string commandID, ConsoleCommand commandToAdd)
    {
        if(commandID == string.Empty)
        {
			throw new UnityException("Failed to add command.  Missing unique command identifier.");
        }
        // Names are stored lowercased, so "Help" and "help" count as the same command and the
        // second one throws.
        if(m_commandLUT.ContainsKey(commandID.ToLower()) == true)
        {
            throw new UnityException("Duplicate command \"" + commandID + "\" exists.");
        }
        m_commandLUT.Add(commandID.ToLower(), commandToAdd);
    } 

    /// <summary>
    /// Yields the lowercased keys in dictionary order.
    /// </summary>
    public IEnumerator<string> AllCommandNames()
    {
        return m_commandLUT.Keys.GetEnumerator();
    }

    void Update()
    {
		_input = GetComponent<InputInterface>().Context<DebugConsoleInputContext>();

		// The toggle is read from the first user's GlobalInputContext, not from the console's own
		// context, which is used for the other keys.
		bool activate = IsAnyKeyPressed(Game.User[0].Input.Context<GlobalInputContext>(), ActionKeys.ActivateToggle);
        if(activate == true)
        {
            Visible = !Visible;
        }

        if(Visible == true)
        { 
            //Look for help for commonds, show help if we find it.
            m_autocompleteOptions.Clear();            
            // If the text starts with a full command name, that name is shown. Otherwise partial
            // matches are collected. ParseCommandName resets m_legitimateCommand to empty when it
            // fails.
            if(ParseCommandName(InputPanel.Text, out m_legitimateCommand) == false)
            {
                FindCommandsMatchingName(InputPanel.Text, ref m_autocompleteOptions);
            }

            // For example, with only "help" registered, typing "he" finds no full name but matches
            // "help". The panel is then shown and the output panel is dimmed to 0.1.
            bool displayAutocompleteHelpPanel = (InputPanel.Text != string.Empty && (string.IsNullOrEmpty(m_legitimateCommand) == false || m_autocompleteOptions.Count != 0));
            AutoCompletePanel.gameObject.SetActive(displayAutocompleteHelpPanel);
            OutputPanel.Opacity = (displayAutocompleteHelpPanel == true ? 0.1f : 1f);

            // Autocomplete takes the last match, which is the alphabetically last because matches
            // are sorted ascending. For example, ["heal", "help"] completes to "help".
            if(displayAutocompleteHelpPanel && IsAnyKeyPressed(_input, ActionKeys.AutocompleteKeys) && m_autocompleteOptions.Count != 0)
            {
                //SET INPUT PANEL TO tyhis option.
                InputPanel.Text = m_autocompleteOptions[m_autocompleteOptions.Count-1];
                m_autocompleteOptions.Clear();
            }

            // For example, with history ["b", "a"] after a reset, Up shows "b", then "a", and then
            // stays on "a" because MoveNext returns false.
            if(IsAnyKeyPressed(_input, ActionKeys.ScrollUpKeys) == true)
            {
                if(m_commandHistoryEnumerator.MoveNext() == true)
                {
                    var historyCurrent = (m_commandHistoryEnumerator.Current as string);
                    InputPanel.Text = historyCurrent;
                }
            }
            else if(IsAnyKeyPressed(_input, ActionKeys.ScrollDownKeys) == true)
            {
                // At the newest entry (index 0), or after a reset, MovePrev returns false and the
                // text stays as it is.
                if(m_commandHistoryEnumerator.MovePrev() == true)
                {
                    var historyCurrent = (m_commandHistoryEnumerator.Current as string);
                    InputPanel.Text = historyCurrent;
                }
            }

            string inputString = Game.User[0].Input.Device<IKeyboard>().inputString;
            if(inputString != string.Empty)
            {
                //quite ugly, if the user inputs a les that requires the SHIFT key to be pressed (eg ~ | >) inputString will return 'KEY_PRESSED' with a shift, not as the actual, eg '>'.
                //remove these before we process the rest of the line.
                foreach(KeyCode keycode in ActionKeys.AllKeys)
                {
                    string stringValue = KeyCodeToUnicodeConverter.Convert(keycode);
                    if(stringValue != string.Empty)
                    {
                        if(inputString.Contains(stringValue))
                        {
                            inputString = inputString.Replace(stringValue, string.Empty);
                        }
                    }
                }

                ProcessInputText(inputString);
            }

            if(displayAutocompleteHelpPanel == true)
            {
                PopulateAutocompletePanel();
            }

            // The whole log is rebuilt into the panel every visible frame.
            WriteLogToOutputPanel();
        }
    }    

    private bool FindCommandsMatchingName(string name, ref List<string> commands)
    {
        if(commands == null)
            throw new NullReferenceException("commands should not be null");

        // This is a substring match, not a prefix match, so "el" finds "help". Results are sorted
        // ascending.
        var matches = from entry in m_commandLUT where entry.Key.Contains(name.ToLower()) orderby entry.Key ascending select entry.Key;
        foreach(var match in matches)
        {
            // Matches are appended without clearing, which is why Update clears the list first.
            commands.Add(match);
        }

        return (commands.Count != 0);
    }

    private void PopulateAutocompletePanel()
    {
        StringBuilder autocompleteString = new StringBuilder();
        List<string> options = m_autocompleteOptions;//better than having a gigantic single line in an if statement

        // A full command name takes precedence, and then only that name is shown.
        if(string.IsNullOrEmpty(m_legitimateCommand) == false)
        {
            autocompleteString.Append(m_legitimateCommand);
        }
        else if(m_autocompleteOptions.Count != 0)
        {
            // Options are joined with newlines and no trailing newline. For example, ["heal",
            // "help"] becomes "heal\nhelp".
            for(int i=0; i<options.Count-1; ++i)
            {
                string option = options[i];
                autocompleteString.Append(option);
                autocompleteString.AppendLine();
            }
            if(options.Count > 0)
            {
                string option = options[options.Count-1];
                autocompleteString.Append(option);
            } 
        }

        AutoCompletePanel.Text = autocompleteString.ToString();
    }

    private void WriteLogToOutputPanel()
    {
        StringBuilder outputString = new StringBuilder();

        int count = 0;
        // Entries are joined the same way. Each entry already begins with "\n" from OutputMessage,
        // so consecutive entries are separated by a blank line.
        for(; count < m_outputLog.Count-1; ++count)
        {
            outputString.Append(m_outputLog[count]);
            outputString.AppendLine();
        }
        if(m_outputLog.Count != 0)
        {
            outputString.Append(m_outputLog[count]);
        }

        OutputPanel.Text = outputString.ToString();
    }

    private bool ParseCommandName(string text, out string commandName)
    {
        // The first key in dictionary order that prefixes the trimmed, lowercased text wins. There
        // is no word boundary check, so "helpme" matches "help".
        IEnumerator<string> allKeywords = AllCommandNames() ;
        while(allKeywords.MoveNext() == true)
        {
            if(text.TrimStart().ToLower().StartsWith(allKeywords.Current.ToLower()))
            {
                commandName = allKeywords.Current;
                return true;
            }
        }

        commandName = string.Empty;
        return false;
    }

    private void ProcessInputText(string inputString)
    {
        if(inputString.EndsWith("\b"))
        {
            // A frame whose text ends in backspace removes one character from the input panel.
            InputPanel.TrimEnd(1);
        }
        else if(inputString.EndsWith("\r") || inputString.EndsWith("\n"))
        {
            //enter :
            if(InputPanel.Text.Length == 0)
            {
                // Pressing enter on empty input does nothing, and nothing is added to history.
                return;
            }

            string stringToParse = InputPanel.Text.ToString();
            // The whole line is lowercased before parsing, so commands receive lowercased
            // arguments, while history keeps the original casing.
            ProcessCommandString(stringToParse.ToLower());

            // An entry identical to the newest one is not stored again, so entering "help" twice
            // in a row leaves one entry.
            if(m_commandStringHistory.Count == 0 || m_commandStringHistory[0] != stringToParse)
            {
                m_commandStringHistory.Insert(0, stringToParse);
            }

            // Resets the enumerator to -1, so the next Up starts again from the newest command.
            m_commandHistoryEnumerator.Reset();
            InputPanel.Clear();
        }
        else
        {
            InputPanel.Append(inputString);
        }    
    }

    private bool FindCommandByName(string commandName, out ConsoleCommand out_command)
    {
        return m_commandLUT.TryGetValue(commandName.ToLower(), out out_command);
    }

    private void ProcessCommandString(string commandString)
    {
        string commandName = null;
        if(ParseCommandName(commandString, out commandName) == true)
        {
            // The matched name is the prefix of the line after leading spaces, so its first
            // occurrence is the leading name.
            int commandBegin = commandString.IndexOf(commandName);
            commandString = commandString.Remove(commandBegin, commandName.Length).TrimStart();

            // An odd number of quote characters is rejected. For example, say "hi has a single
            // quote.
            if(Regex.Matches(commandString, "\"").Count % 2 != 0)
            {
                OutputMessage("Badly formatted command.");
                return;
            }

            // Regex.Split keeps captured text in its result. Tokens are runs of letters, digits,
            // '-', '_' and '.', or quoted runs of word characters and spaces. For example, a "b c"
            // splits into "", "a", " ", "b c" and "", and the next line reduces that to ["a", "b
            // c"].
            List<string> args = Regex.Split(commandString, @"(?<match>[a-zA-Z0-9-_.-]+)|\""(?<match>[\w\s]*)""").ToList();
            args.RemoveAll((m) => (string.IsNullOrEmpty(m.Trim())));

            ConsoleCommand command = null;
            if(FindCommandByName(commandName, out command) == true)
            {
                ExecuteCommand(command, args);
            }
            else
            {
                string message = "Command \"" + commandName + "\" not found.";
                OutputMessage(message);            
            }
        }
        else
        {
            string message = "Command not recognised.";
            OutputMessage(message);
        }
    }

    /// <summary>
    /// An unknown name prints nothing.
    /// </summary>
    public void PrintHelp(string commandName)
    {
        ConsoleCommand command = null;
        if(FindCommandByName(commandName, out command) == true)
        {
            string commandHelp = "No help available for command '" + commandName + "'.";
            if(command.HelpString != string.Empty)
            {
                commandHelp = commandName + "\n" + command.HelpString;
            }
            OutputMessage(commandHelp);
        }
    }

    public void OutputMessage(string message)
    {
        // Each entry is stored with a leading newline.
        m_outputLog.Add("\n"+message);
    }

    private void ExecuteCommand(ConsoleCommand command, List<string> args)
    {
        if(command == null)
            return;
        
        StringBuilder executeResultString = new StringBuilder();
        // Any exception from Execute other than MissingParameterException propagates out of
        // Update.
        ConsoleCommandResult executeResult = command.Execute(args);
            
        if(command != null)
        {
            // Success and failure show the command's message on a new line after the status, but
            // only when the message is non-empty.
            if(executeResult.Result == ConsoleCommandResultTypes.Succeeded)
            {
                executeResultString.Append("OK.");

                if(executeResult.Message != string.Empty)                
                {
                    executeResultString.AppendLine();
                    executeResultString.Append(executeResult.Message);
                }
            }
            else
            {
                if (executeResult.Result == ConsoleCommandResultTypes.MissingParameters)
                {
                    executeResultString.Append("Command missing parameters.");
                }
                else if (executeResult.Result == ConsoleCommandResultTypes.InvalidParameters)
                {
                    executeResultString.Append("Invalid parameters.");                   
                }
                else if (executeResult.Result == ConsoleCommandResultTypes.Failed)
                {
                    executeResultString.Append("Command Failed.");
                    if(executeResult.Message != string.Empty)                
                    {
                        executeResultString.AppendLine();
                        executeResultString.Append(executeResult.Message);
                    }
                }
            }
        }

        OutputMessage(executeResultString.ToString());
    }

    //internal commands:
    public class HelpCommand : ConsoleCommand
    {
        private DebugConsole m_console;

        public HelpCommand(DebugConsole console)
        {
            m_console = console;
            // Declares one optional positional argument named "command" at position 0.
            DefineArg<string>(0, "command");
        }

        protected override Output Process(CommandParameters parameters)
        {
            // Given a name, it prints that command's help. Otherwise it logs every registered
            // name, one entry each.
            if(parameters.Contains("command") == true && parameters["command"] != null)
            {
                // The raw value is already lowercased by ProcessCommandString, so it matches the
                // lowercased lookup keys.
                m_console.PrintHelp(parameters["command"].RawValue);                
                return Output.Succeed();
            }
            else
            {
                IEnumerator<string> allCommands = m_console.AllCommandNames();
                while(allCommands.MoveNext() == true)
                {
                    m_console.OutputMessage(allCommands.Current);
                }
            }

            return Output.Succeed();
        }
    }

    private bool IsAnyKeyPressed(Engine.Input.IInputContext context, IEnumerable<KeyCode> keys)
    {
        foreach (var keycode in keys)
        {
            // BackQuote is detected through the typed characters rather than key state. Every
            // other key uses JustPressed.
            if(keycode == KeyCode.BackQuote)
            {
                if(context.Keyboard.inputString.Contains(KeyCodeToUnicodeConverter.Convert(keycode)))
                    return true;
                continue;
            }

            if (context.Keyboard.Key(keycode).JustPressed == true)
            {
                return true;
            }
        }
        return false;
    }
}
