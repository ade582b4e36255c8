/*
 * Compiles Lua source into UniLua bytecode and builds disassembly listings of it. Both paths parse
 * the source with LuaCodeToProto on a fresh state. Compile writes the resulting prototype through
 * DumpState into a memory stream. DumpCode gathers the prototype tree with GetProtoAll, parent
 * before children, and copies each function's instructions, constants, locals and upvalues into
 * CpLuaFunctionInfo records; its string overload formats those records as text. Every public
 * method returns null on success and the parser's error text on failure.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace SELLEVIK.Chopin.Script
{
    internal static class CpLuaCompiler
    {
        public static string Compile(string lua_code, bool strip, out byte[] byte_code)
        {
            // On failure the caller still gets an empty array, never null.
            byte_code = new byte[0];

            UniLua.LuaProto proto;
            string error_message;
            if (LuaCodeToProto(lua_code, out proto, out error_message) == false)
            {
                return error_message;
            }

            using (MemoryStream mem = new MemoryStream())
            {
                // The writer callback appends each chunk to the stream and always reports OK, so
                // the dump is never cut short by the writer; strip is forwarded unchanged.
                UniLua.DumpState.Dump(proto, new UniLua.LuaWriter(delegate (byte[] bytes, int start, int length)
                {
                    mem.Write(bytes, start, length);
                    return UniLua.DumpStatus.OK;
                }), strip);

                byte_code = mem.ToArray();
            }

            return null;
        }

        /// <summary>
        /// Formats the records from the array overload into one text block per function, separated
        /// by blank lines.
        /// </summary>
        public static string DumpCode(string lua_code, out string dump_text)
        {
            dump_text = string.Empty;

            CpLuaFunctionInfo[] function_info;
            string error_message = DumpCode(lua_code, out function_info);
            if (error_message != null)
            {
                return error_message;
            }

            StringBuilder str_buffer = new StringBuilder();
            for (int i = 0, max_size = function_info.Length; i < max_size; ++i)
            {
                var current_function = function_info[i];

                // Header line, e.g. a main chunk with four instructions gives "main <(string):0,0>
                // (4)".
                str_buffer.AppendFormat("{0} <{1}:{2},{3}> ({4})\n", current_function.Name, current_function.Source, current_function.StartAddress, current_function.EndAddress, current_function.InstructionList.Length);
                // Placeholder {6} follows the parameter count directly, so a vararg function with
                // no parameters shows "0+ params".
                str_buffer.AppendFormat("{0}{6} params, {1} slots, {2} upvalue, {3} locals, {4} constants, {5} functions\n", current_function.ParameterNum, current_function.StackSize, current_function.UpvalueList.Length, current_function.LocalList.Length, current_function.ConstantList.Length, current_function.NestedFunctionNum, current_function.IsVarArg ? "+" : string.Empty);

                for (int instruction_index = 0; instruction_index < current_function.InstructionList.Length; ++instruction_index)
                {
                    var current_instruction = current_function.InstructionList[instruction_index];
                    // Instructions are numbered from 1 and padded to four columns; Address holds
                    // the source line taken from LineInfo.
                    str_buffer.AppendFormat("\t[{0,4}] {1,-25} ; line {2,-4}\n", instruction_index + 1, current_instruction.Code, current_instruction.Address);
                }

                int constant_size = current_function.ConstantList.Length;
                str_buffer.AppendFormat("constants ({0})\n", constant_size);
                for (int constant_index = 0; constant_index < constant_size; ++constant_index)
                {
                    var current_constant = current_function.ConstantList[constant_index];
                    // Number is already 1-based, set when the constant record was built.
                    str_buffer.AppendFormat("\t[{0,4}] {1}\n", current_constant.Number, current_constant.Value);
                }

                int local_size = current_function.LocalList.Length;
                str_buffer.AppendFormat("locals ({0})\n", local_size);
                for (int local_index = 0; local_index < local_size; ++local_index)
                {
                    var current_local = current_function.LocalList[local_index];
                    // Shows the register number and the 1-based instruction range in which the
                    // local is live, e.g. "[   0]    2-5    x".
                    str_buffer.AppendFormat("\t[{0,4}] {1,4}-{2,-4} {3}\n", current_local.RegisterNumber, current_local.LifeStartAddress, current_local.LifeEndAddress, current_local.Name);
                }

                int upvalue_size = current_function.UpvalueList.Length;
                str_buffer.AppendFormat("upvalues ({0})\n", upvalue_size);
                for (int upvalue_index = 0; upvalue_index < upvalue_size; ++upvalue_index)
                {
                    var current_upvalue = current_function.UpvalueList[upvalue_index];
                    // Upvalues are numbered from 0, unlike constants.
                    str_buffer.AppendFormat("\t[{0,4}] inStack={1,-5} {2,-4} {3}\n", current_upvalue.Number, current_upvalue.InStack, current_upvalue.Index, current_upvalue.Name);
                }

                str_buffer.Append("\n\n");
            }

            // Drops the "\n\n" after the last function; GetProtoAll always adds the root
            // prototype, so at least one block was written and the buffer holds those two
            // characters.
            str_buffer.Length -= 2;
            dump_text = str_buffer.ToString();

            return null;
        }

        public static string DumpCode(string lua_code, out CpLuaFunctionInfo[] function_info)
        {
            // Stays null whenever an error text is returned.
            function_info = null;

            UniLua.LuaProto proto;
            string error_message;
            if (LuaCodeToProto(lua_code, out proto, out error_message) == false)
            {
                return error_message;
            }

            List<UniLua.LuaProto> proto_list = new List<UniLua.LuaProto>();
            // The list starts with the root prototype, so function_info[0] is always the main
            // chunk.
            GetProtoAll(proto, proto_list);

            int proto_count = proto_list.Count;
            function_info = new CpLuaFunctionInfo[proto_count];
            for (int i = 0; i < proto_count; ++i)
            {
                proto = proto_list[i];

                // A null source becomes "?", a leading '@' or '=' is stripped, a leading ESC (the
                // byte that starts binary chunks) gives "(bstring)", and any other source gives
                // "(string)".
                string source = proto.Source != null ? proto.Source : "=?";
                if (source[0] == '@' || source[0] == '=')
                {
                    source = source.Substring(1);
                }
                else if (source[0] == '\x1b')
                {
                    source = "(bstring)";
                }
                else
                {
                    source = "(string)";
                }

                var current_function = new CpLuaFunctionInfo();
                current_function.Source = source;
                // LineDefined is 0 only for the main chunk; every nested function is named just
                // "function".
                current_function.Name = proto.LineDefined == 0 ? "main" : "function";
                current_function.StartAddress = proto.LineDefined;
                current_function.EndAddress = proto.LastLineDefined;
                current_function.ParameterNum = proto.NumParams;
                current_function.IsVarArg = proto.IsVarArg;
                current_function.StackSize = proto.MaxStackSize;
                current_function.NestedFunctionNum = proto.P.Count;

                int instruction_size = proto.Code.Count;
                current_function.InstructionList = new CpLuaInstructionInfo[instruction_size];
                for (int instruction_index = 0; instruction_index < instruction_size; ++instruction_index)
                {
                    var instruction = new CpLuaInstructionInfo();
                    instruction.Code = proto.Code[instruction_index].ToString();
                    // LineInfo runs parallel to Code, one source line per instruction.
                    instruction.Address = proto.LineInfo[instruction_index];
                    current_function.InstructionList[instruction_index] = instruction;
                }

                int constant_size = proto.K.Count;
                current_function.ConstantList = new CpLuaConstantInfo[constant_size];
                for (int constant_index = 0; constant_index < constant_size; ++constant_index)
                {
                    var constant = new CpLuaConstantInfo();
                    // 1-based, to match the numbering used in the text listing.
                    constant.Number = constant_index + 1;

                    var constant_value = proto.K[constant_index].V;
                    constant.Type = (UniLua.LuaType)constant_value.Tt;
                    switch (constant.Type)
                    {
                        case UniLua.LuaType.LUA_TNIL:
                            constant.Value = null;
                            break;
                        case UniLua.LuaType.LUA_TBOOLEAN:
                            // Booleans are kept in UInt64Value, where 1 means true.
                            constant.Value = constant_value.UInt64Value == 1ul;
                            break;
                        case UniLua.LuaType.LUA_TNUMBER:
                            constant.Value = constant_value.NValue;
                            break;
                        case UniLua.LuaType.LUA_TSTRING:
                            constant.Value = (string)constant_value.OValue;
                            break;
                        default:
                            // Any other constant type is shown by its type name.
                            constant.Value = constant.Type.ToString();
                            break;
                    }

                    current_function.ConstantList[constant_index] = constant;
                }

                int local_size = proto.LocVars.Count;
                current_function.LocalList = new CpLuaLocalInfo[local_size];
                for (int local_index = 0; local_index < local_size; ++local_index)
                {
                    var local = new CpLuaLocalInfo();
                    // Taken from the position in LocVars.
                    local.RegisterNumber = local_index;
                    local.Name = proto.LocVars[local_index].VarName;
                    // StartPc and EndPc count from 0; adding 1 matches the 1-based instruction
                    // numbers, e.g. StartPc 2 is listed as 3.
                    local.LifeStartAddress = proto.LocVars[local_index].StartPc + 1;
                    local.LifeEndAddress = proto.LocVars[local_index].EndPc + 1;
                    current_function.LocalList[local_index] = local;
                }

                int upvalue_size = proto.Upvalues.Count;
                current_function.UpvalueList = new CpLuaUpvalueInfo[upvalue_size];
                for (int upvalue_index = 0; upvalue_index < upvalue_size; ++upvalue_index)
                {
                    var upvalue = new CpLuaUpvalueInfo();
                    // Upvalue numbers stay 0-based.
                    upvalue.Number = upvalue_index;
                    upvalue.InStack = proto.Upvalues[upvalue_index].InStack;
                    upvalue.Index = proto.Upvalues[upvalue_index].Index;
                    upvalue.Name = proto.Upvalues[upvalue_index].Name;
                    current_function.UpvalueList[upvalue_index] = upvalue;
                }

                function_info[i] = current_function;
            }

            return null;
        }

        /// <summary>
        /// Parses on a new state of its own, separate from any CpLua; on failure the error is read
        /// from the top of that state's stack.
        /// </summary>
        public static bool LuaCodeToProto(string lua_code, out UniLua.LuaProto proto, out string error_text)
        {
            var lua_state = UniLua.LuaAPI.NewState();
            if (lua_state.L_LoadString(lua_code) != UniLua.ThreadStatus.LUA_OK)
            {
                proto = null;
                error_text = lua_state.ToString(-1);
                return false;
            }

            // The fresh state's stack holds only the loaded closure, which is read from raw stack
            // slot 1 to reach its prototype.
            proto = ((UniLua.LuaState)lua_state).Stack[1].V.ClLValue().Proto;
            error_text = null;
            return true;
        }

        /// <summary>
        /// Pre-order walk: a main chunk holding f, which holds g, followed by h yields [main, f, g,
        /// h]; recursion depth equals the nesting depth.
        /// </summary>
        public static void GetProtoAll(UniLua.LuaProto proto, List<UniLua.LuaProto> proto_list)
        {
            proto_list.Add(proto);

            for (int i = 0; i < proto.P.Count; ++i)
            {
                GetProtoAll(proto.P[i], proto_list);
            }
        }
    }
}
