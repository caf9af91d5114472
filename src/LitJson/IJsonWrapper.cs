/*
 * Declares the JSON value kinds and the interface a JSON value wrapper implements. A wrapper is
 * both a list and an ordered dictionary, so one object can hold an array or an object. It offers
 * type tests, getters and setters for each scalar kind, and writes itself out as text or to a
 * JsonWriter.
 */
using System.Collections;
using System.Collections.Specialized;

namespace LitJson
{
  public enum JsonType
  {
    None = 0,
    Object = 1,
    Array = 2,
    String = 3,
    Int = 4,
    Long = 5,
    Double = 6,
    Boolean = 7,
    Float = 8,
  }

  public interface IJsonWrapper : IList, IOrderedDictionary
  {
    bool IsArray { get; }
    bool IsBoolean { get; }
    bool IsDouble { get; }
    bool IsInt { get; }
    bool IsLong { get; }
    bool IsObject { get; }
    bool IsString { get; }
    bool IsFloat { get; }

    bool GetBoolean();
    double GetDouble();
    int GetInt();
    JsonType GetJsonType();
    long GetLong();
    string GetString();
    float GetFloat();

    void SetBoolean(bool val);
    void SetDouble(double val);
    void SetInt(int val);
    void SetJsonType(JsonType type);
    void SetLong(long val);
    void SetString(string val);
    void SetFloat(float val);

    string ToJson();
    void ToJson(JsonWriter writer);
  }
}
