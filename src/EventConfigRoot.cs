/*
 * A protocol-buffers message that holds a list of event configs plus two string-keyed maps of task
 * and rebirth configs. Reading loops over wire tags: tags 10, 18 and 26 go to the list and the two
 * maps, and any other tag is kept in an unknown-field set so WriteTo can emit it again. WriteTo
 * and CalculateSize walk the same fields in the same order (1, 2, 3, then unknown fields), so the
 * size they report must match the bytes written. Clone copies through the copy constructor, and
 * the object MergeFrom appends another message's contents.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
/// <summary>
/// 根配置
/// </summary>
public sealed class EventConfigRoot : pb::IMessage<EventConfigRoot>
{
    private pb::UnknownFieldSet _unknownFields;

    public static pb::MessageParser<EventConfigRoot> Parser { get { return _parser; } }

    public static pbr::MessageDescriptor Descriptor {
        // Index 6 selects this message's descriptor from the message types in the event-config
        // reflection descriptor.
        get { return global::EventConfigReflection.Descriptor.MessageTypes[6]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
        get { return Descriptor; }
    }

    public EventConfigRoot() {
    }

    public EventConfigRoot(EventConfigRoot other) : this() {
        // Each collection is cloned rather than shared, so editing the copy leaves the source
        // unchanged.
        events_ = other.events_.Clone();
        task_ = other.task_.Clone();
        rebirth_ = other.rebirth_.Clone();
        _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    public EventConfigRoot Clone() {
        return new EventConfigRoot(this);
    }

    private readonly pbc::RepeatedField<global::EventConfig> events_ = new pbc::RepeatedField<global::EventConfig>();
    public pbc::RepeatedField<global::EventConfig> Events {
        get { return events_; }
    }

    private readonly pbc::MapField<string, global::EventTaskConfig> task_ = new pbc::MapField<string, global::EventTaskConfig>();
    /// <summary>
    /// 任务
    /// </summary>
    public pbc::MapField<string, global::EventTaskConfig> Task {
        get { return task_; }
    }

    private readonly pbc::MapField<string, global::EventRebirthConfig> rebirth_ = new pbc::MapField<string, global::EventRebirthConfig>();
    /// <summary>
    /// 转生
    /// </summary>
    public pbc::MapField<string, global::EventRebirthConfig> Rebirth {
        get { return rebirth_; }
    }

    /// <summary>
    /// Any object that is not an EventConfigRoot becomes null through the cast, so this returns
    /// false for it.
    /// </summary>
    public override bool Equals(object other) {
        return Equals(other as EventConfigRoot);
    }

    public bool Equals(EventConfigRoot other) {
        if (ReferenceEquals(other, null)) {
            return false;
        }
        if (ReferenceEquals(other, this)) {
            return true;
        }
        if(!events_.Equals(other.events_)) return false;
        if (!Task.Equals(other.Task)) return false;
        if (!Rebirth.Equals(other.Rebirth)) return false;
        // The static object.Equals returns true when both unknown-field sets are null.
        return Equals(_unknownFields, other._unknownFields);
    }

    public override int GetHashCode() {
        // The hash starts at 1 and XORs in each field's hash, skipping unknown fields when none
        // were read, which keeps it consistent with Equals.
        int hash = 1;
        hash ^= events_.GetHashCode();
        hash ^= Task.GetHashCode();
        hash ^= Rebirth.GetHashCode();
        if (_unknownFields != null) {
            hash ^= _unknownFields.GetHashCode();
        }
        return hash;
    }

    public override string ToString() {
        return pb::JsonFormatter.ToDiagnosticString(this);
    }

    public void WriteTo(pb::CodedOutputStream output) {
        events_.WriteTo(output, _repeated_events_codec);
        task_.WriteTo(output, _map_task_codec);
        rebirth_.WriteTo(output, _map_rebirth_codec);
        if (_unknownFields != null) {
            _unknownFields.WriteTo(output);
        }
    }

    public int CalculateSize() {
        int size = 0;
        size += events_.CalculateSize(_repeated_events_codec);
        size += task_.CalculateSize(_map_task_codec);
        size += rebirth_.CalculateSize(_map_rebirth_codec);
        if (_unknownFields != null) {
            size += _unknownFields.CalculateSize();
        }
        return size;
    }

    public void MergeFrom(EventConfigRoot other) {
        if (other == null) {
            return;
        }
        // List entries from the other message are appended after the existing ones.
        events_.Add(other.events_);
        // MapField.Add throws if a key from the other map is already present here, so merging two
        // messages with overlapping task or rebirth keys fails.
        task_.Add(other.task_);
        rebirth_.Add(other.rebirth_);
        _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    public void MergeFrom(pb::CodedInputStream input) {
        uint tag;
        // ReadTag returns 0 at the end of the input, which ends the loop.
        while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
            default:
                _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
                break;
            // A tag is the field number shifted left by 3 plus wire type 2 (length-delimited):
            // field 1 gives 1*8+2=10, field 2 gives 18, and field 3 gives 26.
            case 10: {
                events_.AddEntriesFrom(input, _repeated_events_codec);
                break;
            }
            case 18: {
                task_.AddEntriesFrom(input, _map_task_codec);
                break;
            }
            case 26: {
                rebirth_.AddEntriesFrom(input, _map_rebirth_codec);
                break;
            }
        }
        }
    }

    /// <summary>
    /// The factory gives each parse a new, empty root to fill.
    /// </summary>
    private static readonly pb::MessageParser<EventConfigRoot> _parser = new pb::MessageParser<EventConfigRoot>(() => new EventConfigRoot());
    private static readonly pb::FieldCodec<global::EventConfig> _repeated_events_codec
        = pb::FieldCodec.ForMessage(10, global::EventConfig.Parser);
    private static readonly pbc::MapField<string, global::EventTaskConfig>.Codec _map_task_codec
        = new pbc::MapField<string, global::EventTaskConfig>.Codec(pb::FieldCodec.ForString(10), pb::FieldCodec.ForMessage(18, global::EventTaskConfig.Parser), 18);
    private static readonly pbc::MapField<string, global::EventRebirthConfig>.Codec _map_rebirth_codec
        = new pbc::MapField<string, global::EventRebirthConfig>.Codec(pb::FieldCodec.ForString(10), pb::FieldCodec.ForMessage(18, global::EventRebirthConfig.Parser), 26);

    /// <summary>Field number for the "events" field.</summary>
    public const int EventsFieldNumber = 1;

    /// <summary>Field number for the "Task" field.</summary>
    public const int TaskFieldNumber = 2;

    /// <summary>Field number for the "Rebirth" field.</summary>
    public const int RebirthFieldNumber = 3;
}

#endregion
