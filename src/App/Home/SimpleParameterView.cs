/*
 * Shows one name/value pair: Initialize finds the Name and Value text children, Set writes both
 * strings into them, and Dispose drops those references before the base disposal.
 */
using TMPro;
using UnityEngine;
using ClientFramework.UI;

namespace App.Home
{
	public class SimpleParameterView:UIElement
	{
		TextMeshProUGUI _nameText;
		TextMeshProUGUI _valueText;
		public SimpleParameterView()
		{
		}

		protected override bool Initialize()
		{
			if (!base.Initialize())
			{
				return false;
			}
			_nameText=rectTransform.Find("Name").GetComponent<TextMeshProUGUI>();
			_valueText=rectTransform.Find("Value").GetComponent<TextMeshProUGUI>();
			return true;
		}

		public void Set(string paramNname,string paramValue)
		{
			_nameText.text=paramNname;
			_valueText.text=paramValue;
		}

		public override void Dispose()
		{
			if (isDisposed)
			{
				return;
			}
			_nameText=null;
			_valueText=null;
			base.Dispose();
		}
	}
}
