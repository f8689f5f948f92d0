/*
 * Builds an outgoing packet as JSON text with LitJson's JsonWriter into one StringBuilder. The
 * constructor opens an outer object and a nested "data" object and writes the packet code as
 * "msg". Callers then add properties, objects and arrays, and must close every object and array
 * they open before SetEndString closes the two from the constructor, giving text such as
 * {"data":{"msg":3,...}}.
 */
using System.Collections.Generic;
using LitJson;
using System.Text;
using UnityEngine;

namespace TELRATO
{
    public class JsonSupport {

        private JsonWriter writer;
        private StringBuilder stringbuilder = new StringBuilder();

        public JsonSupport(ESENDPACKET msg)
        {
            writer = new JsonWriter(stringbuilder);
            SetDefaultString(msg);
        }

        private void SetDefaultString(ESENDPACKET msg)
        {
            writer.WriteObjectStart();
            writer.WritePropertyName("data");
            writer.WriteObjectStart();
            writer.WritePropertyName("msg");
            writer.Write((int)msg);
        }

        public void StartObject(string objectName)
        {
            writer.WritePropertyName(objectName);
            writer.WriteObjectStart();
        }
        // 오브젝트 안에 리스트..
        // property 명 == 리스트명
        public void AppendArray<T>(List<T> arrayList, string propertyName)
        {
            writer.WritePropertyName(propertyName);

            // Serialises the whole list straight into the same writer as this property's value.
            JsonMapper.ToJson(arrayList, writer);
        }
        public void StartArray(string arrayName)
        {
            writer.WritePropertyName(arrayName);
            writer.WriteArrayStart();
        }
        // 배열 형태의 객체 끝 알리기
        public void EndArray()
        {
            writer.WriteArrayEnd();
        }

        public void EndObject()
        {
            writer.WriteObjectEnd();
        }

        public string AppendString(string propertyName, string value)
        {
            writer.WritePropertyName(propertyName);
            writer.Write(value);

            // Returns the text written so far, which is incomplete JSON until SetEndString runs.
            return stringbuilder.ToString();
        }
        public string AppendString(string propertyName, int value)
        {
            writer.WritePropertyName(propertyName);
            writer.Write(value);

            return stringbuilder.ToString();
        }

        public string SetEndString()
        {
            writer.WriteObjectEnd();

            // 중괄호 닫기
            writer.WriteObjectEnd();

            return stringbuilder.ToString();
        }
    }
}
