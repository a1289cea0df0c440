using System;
using ProtoBuf;
using System.ComponentModel;

namespace GalriVo.Inverse
{
    /// <summary>
    /// Availability of a store entry (the trigger of the IAP, gacha, unit and exchange records).
    /// UIUtility.CheckStoreTrigger reads it: enabled is the state outside the date window, and
    /// while dateEnabled is set the state is inverted from startDate to endDate (UTC, both ends
    /// included).
    /// </summary>
    [Serializable, ProtoContract(Name = "StoreTrigger")]
    public class StoreTrigger : global::ProtoBuf.IExtensible
    {
        private bool _enabled;
        [ProtoMember(1, IsRequired = false, Name = "enabled", DataFormat = DataFormat.Default), DefaultValue(default(bool))]
        public bool enabled
        {
            get { return _enabled; }
            set { _enabled = value; }
        }
        private bool _dateEnabled;
        [ProtoMember(2, IsRequired = false, Name = "dateEnabled", DataFormat = DataFormat.Default), DefaultValue(default(bool))]
        public bool dateEnabled
        {
            get { return _dateEnabled; }
            set { _dateEnabled = value; }
        }
        /// <summary>
        /// Null when absent; CheckStoreTrigger reads both dates only while dateEnabled is set.
        /// </summary>
        private StoreTrigger.TriggerDate _startDate = null;
        [ProtoMember(3, IsRequired = false, Name = "startDate", DataFormat = DataFormat.Default), DefaultValue(null)]
        public StoreTrigger.TriggerDate startDate
        {
            get { return _startDate; }
            set { _startDate = value; }
        }
        private StoreTrigger.TriggerDate _endDate = null;
        [ProtoMember(4, IsRequired = false, Name = "endDate", DataFormat = DataFormat.Default), DefaultValue(null)]
        public StoreTrigger.TriggerDate endDate
        {
            get { return _endDate; }
            set { _endDate = value; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

        /// <summary>
        /// One end of the window, to the minute. No range check is made here: the values go
        /// straight into a System.DateTime, so month and day must be 1 or more.
        /// </summary>
        [Serializable, ProtoContract(Name = "TriggerDate")]
        public class TriggerDate : global::ProtoBuf.IExtensible
        {
            private int _year;
            [ProtoMember(1, IsRequired = false, Name = "year", DataFormat = DataFormat.TwosComplement), DefaultValue(default(int))]
            public int year
            {
                get { return _year; }
                set { _year = value; }
            }
            private int _month;
            [ProtoMember(2, IsRequired = false, Name = "month", DataFormat = DataFormat.TwosComplement), DefaultValue(default(int))]
            public int month
            {
                get { return _month; }
                set { _month = value; }
            }
            private int _day;
            [ProtoMember(3, IsRequired = false, Name = "day", DataFormat = DataFormat.TwosComplement), DefaultValue(default(int))]
            public int day
            {
                get { return _day; }
                set { _day = value; }
            }
            private int _hours;
            [ProtoMember(4, IsRequired = false, Name = "hours", DataFormat = DataFormat.TwosComplement), DefaultValue(default(int))]
            public int hours
            {
                get { return _hours; }
                set { _hours = value; }
            }
            private int _minutes;
            [ProtoMember(5, IsRequired = false, Name = "minutes", DataFormat = DataFormat.TwosComplement), DefaultValue(default(int))]
            public int minutes
            {
                get { return _minutes; }
                set { _minutes = value; }
            }

            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
