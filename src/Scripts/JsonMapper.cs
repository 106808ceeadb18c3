/*
 * Wraps LitJson's mapper; the static constructor first registers converters so floats are written
 * and read as doubles and JSON ints can fill long fields, before any ToObject or ToJson call.
 */
using UnityEngine;

public class JsonMapper {
	static JsonMapper(){

		LitJson.JsonMapper.RegisterExporter<float>(
				(float obj, LitJson.JsonWriter writer) => {
			writer.Write(System.Convert.ToDouble(obj));
		});

		LitJson.JsonMapper.RegisterImporter<double, float>(
			(double input) => {
			return System.Convert.ToSingle(input);
		});

		LitJson.JsonMapper.RegisterImporter<int, long>(
			(int input) => {
			return System.Convert.ToInt64(input);
		});
	}
	
	
	public static T ToObject<T>(string json){
		return LitJson.JsonMapper.ToObject<T>(json);
	}
	
	public static string ToJson(object obj){
		return LitJson.JsonMapper.ToJson(obj);
	}
}
