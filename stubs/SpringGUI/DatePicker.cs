// Stand-in for SpringGUI's DatePicker (a Unity UI date picker): it holds the picked date; the calendar it draws
// is not made. GetDate/SetDate are the calls of the project's copy of it.
using System;
using UnityEngine;

namespace SpringGUI
{
    public class DatePicker : MonoBehaviour
    {
        private DateTime mDate = DateTime.Today;

        public DateTime GetDate()
        {
            return mDate;
        }

        public void SetDate(DateTime date)
        {
            mDate = date.Date;
        }
    }
}
