/*
 * Cycles through a list of label-producing functions, shows the current one on a localized text
 * label, and passes the new index to listeners whenever it changes.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class MenuSelector : MonoBehaviour {

    [SerializeField]
    UITextCustomLocalized
        _label;

    [SerializeField]
    Selectable
        _selectable;
    public Selectable Selectable{ get{ return _selectable; } }

    Action<int> _listener;

	Func<string>[] _values = new Func<string>[] { () => "UNINITIALIZED" };
	int _currentSelected = 0;
    

    protected void Start() {
        Refresh();
    }
	public int Selection{
        get{ return _currentSelected; }
        set {
			// Wraps the index into range in both directions. With 3 options, -1 becomes (-1+3)%3 =
			// 2, and 3 becomes 0.
			int newValue = (value + _values.Length) % _values.Length;
			if (newValue != _currentSelected) {
				_currentSelected = newValue;
                Refresh();
                _listener.SafeInvoke( newValue );
			}
        }
    }

	public Func<string>[] OptionsLocalizationKeys{
		set{ 
			_values = value; 
			var selection = _currentSelected;
			// Setting -1 first makes sure the setter sees a change, so the label refreshes and
			// listeners fire even when the index stays the same; the old index is also rewrapped
			// into the new list's length.
			_currentSelected = -1;
			Selection = selection;
		}
	}

    void Refresh() {
		_label.SetFunction( _values[ Selection ] );
    }

    public void MoveLeft() {
        Selection--;
    }
    public void MoveRight() {
        Selection++;
    }

    public void AddListener( Action<int> listener ) {
        if( listener != null ) {
            _listener += listener;
        }
    }

	public static Func<string>[] CreateOptionsFromLocalizationKeys( params string[] strings ) {
		var result = new Func<string>[ strings.Length ];
		for( int i = 0; i < result.Length; i ++ ) {
			string text = strings[ i ];
			// Each lambda captures its own per-iteration key, so the string is looked up every
			// time the function is called rather than once here.
			result[ i ] = () => GameServices.Get<LocalizationService>().GetString( text );
		}
		return result;
	}
}
