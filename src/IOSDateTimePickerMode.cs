/*
 * Picker modes numbered from 1: Time 1, Date 2, DateAndTime 3, CountdownTimer 4.
 */
using UnityEngine;

public enum IOSDateTimePickerMode
{
	Time = 1,
	Date,
	DateAndTime,
	CountdownTimer
}
