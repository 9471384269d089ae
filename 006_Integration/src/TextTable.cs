/*
 * Holds every user-visible string of the application in six parallel string arrays, one per
 * language, and serves whichever array is active through the static Labels property. Constructing
 * a TextTable fills all six arrays and the language-name list, then picks the active array from
 * Unity's Application.systemLanguage, falling back to English. ChangeLanguage swaps the active
 * array and the id that Language reports; the ids are the writable static ints ENUS_LANGUAGE
 * through ESES_LANGUAGE. LabelsIndex numbers the entries, so a member cast to int indexes the
 * active array, and entry n must mean the same thing in every array. All state is static, so a
 * constructor must run before Labels or m_LanguageNames holds anything.
 */
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Not a static class, though every member is static: an instance exists only so that its
/// constructor can build the tables, and the instance itself carries no data. Each new instance
/// rebuilds every array and resets the active language to the device's language.
/// </summary>
public class TextTable
{
	/// <summary>
	/// Portuguese (Br) table, id PTBR_LANGUAGE (1). It is null until a constructor runs, and each
	/// construction replaces it with a new array. Its positions line up with LabelsIndex, so index
	/// 33 reads "Cancelar" here where the English table reads "Cancel".
	/// </summary>
	private static string[] ptBr_Labels;
    /// <summary>
    /// English table, id ENUS_LANGUAGE (0), chosen by the constructor whenever the system language
    /// is not Portuguese, Italian, German or Spanish. current_Labels's initializer reads this
    /// field, but at that moment no constructor has filled it yet, so that initializer sees null.
    /// </summary>
    private static string[] enUs_Labels;
    /// <summary>
    /// Portuguese (Pt) table, id PTPT_LANGUAGE (2). The constructor's switch never selects it,
    /// because SystemLanguage.Portuguese is sent to the Brazilian table; only an explicit
    /// ChangeLanguage(PTPT_LANGUAGE), that is ChangeLanguage(2) with the default ids, makes it
    /// current.
    /// </summary>
    private static string[] ptPt_Labels;
    /// <summary>
    /// Italian table, id ITIT_LANGUAGE (3), chosen for SystemLanguage.Italian; for example index 53
    /// reads "Si" and index 71 reads "Colori".
    /// </summary>
    private static string[] itIt_Labels;
    /// <summary>
    /// German table, id DEDE_LANGUAGE (4), chosen for SystemLanguage.German; for example index 53
    /// reads "Ja" and index 33 reads "Abbruch".
    /// </summary>
    private static string[] deDe_Labels;
    /// <summary>
    /// Spanish table, id ESES_LANGUAGE (5), chosen for SystemLanguage.Spanish; for example index 53
    /// reads "Si" and index 71 reads "Colores".
    /// </summary>
    private static string[] esEs_Labels;

	/// <summary>
	/// Display names of the six languages, each written in its own language, at positions equal to
	/// the language ids: 0 English, 1 Portuguese (Br), 2 Portuguese (Pt), 3 Italian, 4 German, 5
	/// Spanish. A position picked from this list can therefore go straight to ChangeLanguage, so
	/// position 4 selects the German table, and Language can be used as a position to show the
	/// current name. The field is public and writable, and null until a TextTable is constructed.
	/// </summary>
	public static string[] m_LanguageNames;
	
    /// <summary>
    /// Builds the six tables first and calls ChangeLanguage only at the end, because ChangeLanguage
    /// copies whatever array reference a table field holds at that moment; calling it earlier would
    /// store null or the previous instance's array. Every construction allocates new arrays, so a
    /// reference obtained earlier through Labels keeps pointing at the old array. The language is
    /// also reset to the device's language even if a caller picked another one through
    /// ChangeLanguage before this construction.
    /// </summary>
    public TextTable()
    {
    	// Six names, one per table. Every table below must keep the same length, LAST_TXT entries,
    	// and the same meaning at each index, because switching language swaps the whole array
    	// while the indexes stay the same; an entry dropped from one table shifts every later
    	// string of that language by one. Entries such as 48 to 50 and 120 to 127 begin or end
    	// with a quotation mark and read as a sentence only with other text placed between them,
    	// for example 120, a name X and 122 give Team "X" saved in English.
    	m_LanguageNames = new string[6] {	"English",
    										"Português (Br)",
    										"Português (Pt)",
    										"Lingua Italiana",
    										"Deutsch",
    										"Español"};
	    //Fill the array with correct languages text
        //Make sure the string array position is correct
        //PT-BR
        ptBr_Labels = new string[] {	"ANIMAÇÕES",                        //   0
                                        "POSICIONAMENTOS",                  //   1
										"Jogador",                          //   2
										"Abrir Projeto",                    //   3
                                        "Salvar Projeto",                   //   4
                                        "Salvar Projeto Como",              //   5
                                        "Sair",                             //   6
                                        "Visualização 3D",                  //   7
                                        "Habilitar/Desabilitar Projeção",   //   8
                                        "Novo Projeto",                     //   9
                                        "Voltar Quadro",                    //  10
                                        "Próximo Quadro",                   //  11
                                        "1/2x",                             //  12
                                        "Normal",                           //  13
                                        "1.5x",                             //  14
                                        "Tocar Animação",                   //  15
                                        "Parar Animação",                   //  16
                                        "ITENS",                            //  17
                                        "VÍDEOS",                           //  18
                                        "Salvar Modificações?",             //  19
                                        "LATERAL",                          //  20
                                        "LATERAL OPOSTA",                   //  21
                                        "ADV. ESQUERDA",                    //  22
                                        "ADV. DIREITA",                     //  23
                                        "ADV. GOL",                         //  24 
                                        "CASA ESQUERDA",                    //  25
                                        "CASA DIREITA",                     //  26
                                        "CASA GOL",                         //  27
                                        "CÂMERAS",                          //  28
                                        "T I T U L A R E S",                //  29
                                        "S U P L E N T E S",                //  30
                                        "AÉREA",                            //  31
                                        "Ok",                               //  32
                                        "Cancelar",                         //  33
                                        "Configurações",                    //  34
                                        "Aparência",                        //  35
                                        "Exibir nome de jogadores do time de casa",//36
                                        "Exibir nome de jogadores do time adversário",//37
                                        "Aparência Jogador",                //  38
                                        "Configurações",                    //  39
                                        "Animação",                         //  40
                                        "Animação - Exibir caminho da bola",//  41 
                                        "Titular",                          //  42
                                        "Nome",                             //  43
                                        "Núm",                              //  44
                                        "1/4x",                             //  45
                                        "2.0x",                             //  46
                                        "Subst.",                           //  47 
                                        "Substituir jogador \"",            //  48  
                                        "\" por \"",                             //  49  
                                        "\"?",                              //  50 
                                        "Substituição",                     //  51
                                        "Aplicar em todas as pranchetas",   //  52
                                        "Sim",                              //  53
                                        "Não",                              //  54
                                        "Animações",                        //  55
                                        "Posicionamentos",                  //  56
                                        "Itens",                            //  57
                                        "Pausar",                           //  58
                                        "Continuar",                        //  59
                                        "Apagar quadro",                    //  60
                                        "Sempre perguntar ao remover quadro da animação",          //  61
                                        "Apagar quadro permanentemente?",   //  62
                                        "Não perguntar novamente",          //  63
                                        "Apagar Quadro",                    //  64
                                        "JOGADORES",                        //  65
                                        "Antes de utilizar a ferramenta de vídeo é necessário salvar um projeto",//66
                                        "Arquivos de Imagem(*.JPG;*.JPEG;*.PNG)|*.jpg;*.jpeg;*.png",//  67
                                        "Imagem Inválida",                  //  68
                                        "Time da Casa",                     //  69
                                        "Adversário",                       //  70
                                        "Cores",                            //  71
                                        "Imprimir",                         //  72
                                        "Vídeos",                           //  73
                                        "Sobre",                            //  74
                                        "Listrado",                         //  75
                                        "Inicializando",                    //  76
                                        "Inicializando 3D",                 //  77
                                        "Geral",                            //  78
                                        "Dividir Titular/Suplente",         //  79
                                        "Novo posicionamento",              //  80
                                        "Nova animação",                    //  81
                                        "Anotações",                        //  82
                                        "Comentários",                      //  83
                                        "Posicionamento",                   //  84
                                        "Animação",                         //  85
                                        "Salvar como Imagem",               //  86
                                        "Salvar como Vídeo",                //  87
                                        "Destino",                          //  88
                                        "Exportar",                         //  89
                                        "Exportar/Imprimir",                //  90
                                        "Exportar prancheta",               //  91
                                        "Arquivo de Vídeo MP4|*.mp4",       //  92
                                        "Imagem JPG|*.jpg|Imagem JPEG|*.jpeg",//93
                                        "Executando",                       //  94
                                        "Nome de arquivo inválido",         //  95
                                        "Exportando imagem",                //  96
                                        "Imagem salva em: ",                //  97
                                        "Falha ao salvar imagem",           //  98
                                        "Exportando vídeo",                 //  99
                                        "Vídeo salvo em: ",                 // 100
                                        "Falha ao gerar vídeo",             // 101
                                        "Inicializando",                    // 102
                                        "Cancelado por usuário",            // 103
                                        "A animação precisa ter mais de um quadro",//104
                                        "Carregando",                       // 105
                                        "Carregando arquivo...",            // 106
                                        "Salvando",                         // 107
                                        "Salvando arquivo ...",             // 108
                                        "Falha ao abrir projeto",           // 109
                                        "Falha ao salvar arquivo",          //110
                                        "pej2",                             //111
                                        "Retornar",                         //112
                                        "Carregar",                         //113
                                        "Salvar Time",                      //114
                                        "Times Salvos:",                    //115
                                        "Salvar/Carregar Time da Casa",     //116
                                        "Salvar/Carregar Time Adversário",  //117
                                        "Nome: ",                           //118
                                        "Time já existente. Sobrescrever?", //119
                                        "Time \"",                          //120
                                        "\" sobrescrito",                   //121
                                        "\" armazenado",                    //122
                                        "\" carregado",                     //123
                                        "Deseja carregar o time salvo \"",  //124
                                        "\" como time da casa?",            //125
                                        "\" como time adversário?",         //126
                                        "Deseja realmente remover o time \"",//127
                                        "Remover time",                     //128
                                        "Tornar time padrão",               //129
                                        "Times",							//130
                                        "Para prosseguir, todas as mudanças efetuadas serão aplicadas. Deseja continuar?", //131
                                        "Salvar/Carregar time",				//132
                                        "Tamanho do Jogador:", 				//133
                                        "Pequeno",							//134
                                        "Médio",							//135
                                        "Grande",							//136
                                        "Tamanho da Janela:",				//137
                                        "Tela Cheia",						//138
                                        "O novo tamanho da janela só será aplicado na próxima execução da aplicação",//139
                                        "Importar Projeto",         //140
                                        "Importar",                 //141
                                        "Pranchetas importadas de", //142
                                        "Importando Projeto",       //143
                                        "Lendo posições ...",       //144
                                        "Lendo animações ...",      //145
                                        "Falha ao ler projeto",     //146
                                        "Cancelado pelo usuário",   //147
                                        "Copiando pranchetas ...",  //148
                                        "Pranchetas importadas com sucesso",//149
                                        "Falha ao importar prancheta",//150
                                        "Nenhuma prancheta selecionada",//151
                                        "A resolução atual de seu monitor é menor do que o mínimo exigido pela aplicação de 1024x720. Alguns elementos podem não aparecer corretamente",//152
                                        "Aplicando mudanças ...",   //153
                                        "© 2010 LorsaLix Corporation. Todos os direitos reservados. Este programa é protegido por leis de direitos autorais do Brasil e tratados internacionais. Em caso de dúvidas contate nosso departamento jurídico em info@lorsalix.example.",//154
                                        "Ferramentas",//155
                                        "Trocar campo de visão",//156
                                        "Um erro interno ocorreu e a aplicação precisará ser fechada.",//157
                                        "Ativar/Desativar Borracha",//158
                                        "Limpar todos os traços",//159
                                        "Desenhar linha",//160
                                        "Desenhar seta",//161
                                        "Inglês",//162
                                        "Português",//163
                                        "A mudança de língua só será aplicada na próxima execução do SolneVan.",//164
                                        "Idioma:",		//165
                                        "Desfazer",		//166
                                        "Refazer",		//167
                                        "Tam.:",		//168
                                        "Restaurar cores da caneta",//169
                                        "Cores da caneta restauradas",//170
                                        "Copiar Prancheta",//171
                                        "Apagar prancheta ?",//172
                                        "Copiar Time da Casa para Prancheta Atual",//173
                                        "Copiar Time Adversário para Prancheta Atual",//174
                                        "Copiar Tinta para Prancheta Atual",//175
                                        "Análise de Vídeos",
                                        "Posição",
                                        "Goleiro",
                                        "Zagueiro",
                                        "Lateral",
                                        "Volante",
                                        "Meia",
                                        "Atacante",
                                        "Goleiro",
                                        "Ponta",
                                        "Meia",
                                        "Armador",
                                        "Pivô",
                                        "Ala",
                                        "Armador",
                                        "Pivô",
                                        "Goleiro",
                                        "Fixo",
                                        "Ala",
                                        "Pivô",
                                        "Goleiro",
                                        "Defensor",
                                        "Atacante",
                                        "Configurações 3D",
                                        "Desempenho",
                                        "Desemp.",
                                        "Qualidade",
                                        "Licenciado para: ",
                                        "Data de Expiração: ",
                                        "Trocar escudo",
                                        "Horizontal",
                                        "Vertical",
                                        "Diagonal",
                                        "Sua cópia do SolneVan expirou. Deseja renová-la?",
                                        "Sua cópia do SolneVan ainda não foi ativada. Deseja ativá-la?",
                                        "Sua cópia do SolneVan está próxima da expiração. Deseja renová-la?",
                                        "Existe uma atualização para o SolneVan. Deseja visitar o site para fazer o download?",
                                        "Houve um erro na ferramenta de Análise de Vídeos e ela precisa ser fechada",
                                        "SolneVan - Versão Demo\r\n\r\nSaiba mais em:\r\n\r\nwww.solnevan.example",
                                        "(Versão Demo) Número máximo de times alcançado",
                                        "Sua versão Demo do SolneVan expirou. Deseja visitar nosso site?",//216
                                        "Pilar aberto",
                                        "Hooker",
                                        "Pilar fechado",
                                        "Segunda linha",
                                        "Terceira linha",
                                        "Oitavo",
                                        "Half scrum",
                                        "Abertura",
                                        "Ponta",
                                        "Primeiro centro",
                                        "Segundo centro",
                                        "Ponta",
                                        "Fullback",//229
                                        "Tracejado",
                                        "https://www.youtube.com/playlist?list=PLB7wsq__KE4isBaAIrI1DMjj3x3HYPQ4_",
                                        "Falha ao tentar exportar via Facebook",//232
                                        "Mensagem postada com sucesso no Facebook",//233
                                        "Exportando...",
                                        "Legenda:",
                                        "Nao ha uma conta de email configurada",//236
                                        "Imagem salva com sucesso",//237
                                        "É necessário selecionar um item",//238
                                        "Tem certeza de que deseja apagar o arquivo selecionado?",//239
                                        "As modificações realizadas serão perdidas. Deseja gravá-las antes de abrir um projeto?",//240
                                        "As modificações realizadas serão perdidas. Deseja gravá-las antes de criar um novo projeto?",//241
                                        "Carregando ...",//242
                                        "Salvando ...",//243
                                        "Criando Projeto ...",//244
                                        "Tem certeza de que deseja apagar toda as marcações da prancheta?",//245
                                        "Abrir arquivo", //246
                                        "Salvar como",//247
                                        "Titulares",//248
                                        "Reservas",//249
                                        "Liso", //250 
                                        "Listras verticais",//251
                                        "Listras horizontais",//252
                                        "Listras diagonais", //253
                                        "Time já existente. Sobrescrever?",//254
                                        "Time armazenado com sucesso.",//255
                                        "Renomear arquivo:",//256
                                        "O valor deve ser entre 0 e 255",//257
                                        "Tirar foto",//258
                                        "Escolher imagem",//259
                                        "Times Salvos",//260
                                        "Configurações",//261
                                        "Aparência time da casa",//262
                                        "Aparência time de fora",//263
                                        "Tamanho jogadores/itens",//264
                                        "Nome + Número",//265
                                        "Nome",//266
                                        "Número",//267
                                        "Nenhum", //268
                                        "Já existe um arquivo com esse nome. Deseja sobrescrevê-lo?",//269
                                        "Não disponível na versão Lite. Deseja visitar o GooglePlay para conhecer a versão completa?",//270
                                        "Na versão Lite é possível apenas exportar para o Facebook ou salvar como imagem.",//271
                                        "http://lorsalix.example/solnevan/redirect_android_full.html",//272
                                        "Aguarde...",//273
                                        "As modificações realizadas serão perdidas. Deseja gravá-las antes de sair?",//274
                                        "Você tem certeza que deseja sair?",//275
                                        "Tem certeza de que deseja remover essa prancheta?",//276
                                        "Não foi possível verificar a validade dessa aplicação.",//277
                                        "Número máximo de times armanzenados, na versão Lite, atingido. Deseja visitar o GooglePlay para conhecer a versão Pro?",//278
                                        "Gostou do SolneVan?",//279
                                        "Se sim, por favor avalie-o para continuarmos sua evolução!",//280
                                        "Número máximo de pranchetas por projeto, na versão Lite, atingido. Deseja visitar o GooglePlay para conhecer a versão Pro?",//281
                                        "Tem certeza de que deseja remover esse quadro da animação?",//282
                                        "Quadro: ",//283
                                        "Número máximo de quadros de animação, na versão Lite, atingido. Deseja visitar o GooglePlay para conhecer a versão Pro?",//284
                                        "A versão Lite é limitada a um projeto. Deseja visitar o GooglePlay para conhecer a versão Pro?",//285
                                        "Falha ao exportar animação como vídeo",//286
                                        "Animação exportada com sucesso",//287
                                        "Nova funcionalidade",//288
                                        "AGORA GRATUITO - Exportação de animação em vídeo para: Galeria da Câmera, Email e Facebook",//289
                                        "Falha na aquisição de funcionalidade",
                                        "Funcionalidade adquirida com sucesso",
                                        "Restaurar compras",//292
                                        "Compras restauradas com sucesso",//293
                                        "Falha ao restaurar compras",
                                        "Foto",//295
                                        "Faixa vertical central",//296
                                        "Faixa horizontal central",
                                        "Duas faixas horizontais",//298
                                        "Duplo W",//299
                                        "Faixa simples vertical",
                                        "Divisão Vertical",//301
                                        "Divisão Horizontal",
                                        "Faixas horizontais de duas cores",// 303
                                        "Cruz",
                                        "V simples",
                                        "Duplo V",
                                        "Mais", //307
                                        "AGORA GRATUITO - Novos uniformes",
                                        "Cadastre-se agora no solnevan.example e tenha acesso gratuito a novas funcionalidades (incluindo novas camisas), times e pranchetas no SolneVan. Vai lhe tomar menos de 10s.",
                                        "Cadastre-se ou logue:", //310 
                                        "Email inválido ou senhas não conferem",
                                        "Falha ao contatar servidor",
                                        "Cadastro realizado com sucesso!",//313
                                        "Email:",//314
                                        "Senha:",//315
                                        "Confirm.:",//316
                                        "FormaçõesBásicas.pej2",
                                        "Animação - Exibir caminho jogador (time da casa)",//318
                                        "Animação - Exibir caminho jogador (time de fora)",//319
										"Animação com caminhos em curva, associação de arquivos e formações básicas",//320
										"Pranchetas Animadas", 							//321
										"Pranchetas Estáticas", 						//322
										"Renomear Prancheta", 							//323
										"Tutorial 3D", //324
                                        "Afastar", //325
                                        "Aproximar", //326
                                        "Rotacionar", //327
                                        "Mover", //328
                                        "Em breve o SolneVan se integrará com as contas do solnevan.example. Tome 1s de seu tempo e se cadastre ou faça o login. Automaticamente você terá acesso à diversas novas funcionalidades. Obrigado!",//329
                                        "Conta do SolneVan", //330
                                        "Funcionalidade não suportada na versão Android", //331
                                        "Reposicionar todo o time?", //332
                                        "Funcionalidade não suportada nesta versão do iOS", //333
                                        "Funcionalidade não suportada no Mac", //334
                                        "Levantador", //335
                                        "Ponteiro", //336
                                        "Central", //337
                                        "Oposto", //338
                                        "Líbero", //339
                                        "Notas", //340
                                        "Imagem salva com sucesso", //341
                                        "Pastas", //342
                                        "Projetos", //343
                                        "Todos", //344
                                        "Renomear Pasta", //345
                                        "Nome já existe",//346
                                        "Nome de pasta inválido", //347
                                        "Sobrescrever o projeto?", //348
                                        "Criar pasta", //349
                                        "Tem certeza que deseja deletar a pasta selecionada?", //350
                                        "Não é possível deletar essa pasta", //351
                                        "Não há pasta selecionada", //352
                                        "Não há projeto selecionado", //353
                                        "Não é possível renomear esta pasta", //354
                                        "Abrir", //355
                                        "Salvar", //356
                                        "Nova Pasta", //357
                                        "Novo projeto", //358
                                        "Abrir projeto", //359
                                        "Salvar", //360
                                        "Salvar como", //361
                                        "Configurações", //362
                                        "Ajuda", //363
                                        "Exportar", //364
                                        "Pranchetas", //365
                                        "Campo", //366
                                        "3D", //367
                                        "Menu", //368
                                        "Ferramentas", //369
                                        "Edição", //370
                                        "Animação", //371
                                        "Controles", //372
                                        "Retas", //373
                                        "Livre", //374
                                        "Itens", //375
                                        "Borracha", //376
                                        "Apagar tudo", //377
                                        "Notas", //378
                                        "Excluir", //379
                                        "Velocidade", //380
                                        "Câmera", //381
                                        "Escala", //382
                                        "Sair", //383
                                        "Configurações de time", //384
                                        "Adicionar jogador", //385
                                        "Sim", //386
                                        "Não", //387
                                        "Elenco do time", //388
                                        "Texto", //389
                                        "Essa é uma prancheta estática. Deseja convertê-la para uma prancheta de animação?", //390
                                        "Diretório inexistente, por favor tente de novo", //391
                                        "Seguir", //392
                                        "Zoom", //393
                                        "Linhas", //394
                                        "Campo preto e branco", //395
                                        "Exportar", //396
                                        "Imagem", //397
                                        "Vídeo", //398
                                        "Documento", //399
                                        "Idade", //400
                                        "Peso", //401
                                        "Altura", //402
                                        "Foto", //403
                                        "Modo Avançado", //404
                                        "Time", //405
                                        "Elenco", //406
                                        "Exportação de Documento", //407
                                        "Times importados com sucesso!", //408
                                        "Falha ao importar times", //409
                                        "Times exportados com sucesso!", //410
                                        "Falha ao exportar times", //411
                                        "Importando times", //412
                                        "Projeto", //413
                                        "Compartilhar", //414
                                        "Compartilhar documento", //415
                                        "Círculo", //416
                                        "Retângulo", //417
                                        "Colete", //418
                                        "Projetos VelroTra", //419
                                        "Apenas baixados", //420
                                        "Buscar", //421
                                        "Baixar", //422
                                        "Última semana", //423
                                        "Último mês", //424
                                        "Qualquer data", //425
                                        "Data", //426
                                        "Número de pranchetas: ", //427 
                                        "Vertical", //428 
                                        "Jogadores", //429
                                        "Área", //430
                                        "Intensidade", //431
                                        "Duração", //432
                                        "Descanso", //433
                                        "Repetições", //434
                                        "Avançado", //435
                                        "Categoria", //436
                                        "Escudo", //437
                                        "Favorito", //438
                                        "Nome do time:", //439 
										"Seleção de pranchetas", //440 
                                        "Esta versão do SolneVan atualmente não está associada com arquivos de projeto do SolneVan. Você gostaria de defini-lá como versão padrão?",//441
                                        "Conexões", // 442
                                        "Conectores", // 443
                                        "Cor", // 444
                                        "Visível", // 445
                                        "Efeitos", // 446
                                        "Rastro", // 447
                                        "Animar goleiro", // 448 
                                        "Adicionar", // 449 
									    "Destaques", // 450
									    "Poses",// 451
                                        "Selecionar pose", // 452
                                        //Account + IAP
                                        "Minha conta",//453
										"Tipo da conta",//454
        								"Data de expiração",//455
        								"Ações",//456
        								"Assinar",//457 
        								"Renovar",//458
        								"Upgrade",//459
										"Validar promocode",//460
										"Insira o promocode",//461
										"Entrar",//462
										"Entre sua conta para validar promocode",//463
										"por ano",//464
										"Não verificado",//465
										"Licença pro",//466
										"Licença anual",//467
										"Licença grátis",//468
										"Não foi possível verificar sua assinatura. Por favor, verifique sua conexão. Funcionalidades pagas serão desabilitadas logo.",//469
										"Inclui todas as funcionalidades pagas até a última versão. Novas funcionalidades e suporte não inclusos. Faça o upgrade por preço promocional para ter acesso às novas funcionalidades, suporte e atualizações constantes.",//470
										"Inclui todas as funcionalidades pagas do SolneVan, updates constantes e suporte.",//471									    
										"Funcionalidades, armazenamento e compartilhamentos limitados.",//472
										"Promocode inválido",//473
										"Falha ao conectar com o servidor. Verifique sua conexão",//474
										"Falha ao conectar com o servidor da Apple",//475
										"Falha ao iniciar a compra. Tente novamente",//476
										"Sua assinatura expirou! As funcionalidades pagas serão desativadas :(",//477
										"Sua assinatura expirou! Por favor, verifique sua conexão e o pagamento da assinatura para mante-la ativa!",//478
										"Não foi possível verificar sua assinatura. Por favor, verifique sua conexão",//479
										"Não foi possível verificar sua assinatura. As funcionalidades pagas serão desativadas :("//480
     };

        //EN-US
        enUs_Labels = new string[] { 	"ANIMATIONS",                       //   0
                                        "FORMATIONS",                       //   1
										"Player",                           //   2
                                        "Open Project",                     //   3
                                        "Save Project",                     //   4
                                        "Save Project As ...",              //   5
                                        "Exit",                             //   6
                                        "3D View",                          //   7
                                        "Enable Dual-Monitor",              //   8
                                        "New Project",                      //   9
                                        "Previous Frame",                   //  10
                                        "Next Frame",                       //  11
                                        "1/2x",                             //  12
                                        "Normal",                           //  13
                                        "1.5x",                             //  14
                                        "Play Animation",                   //  15
                                        "Stop Animation",                   //  16
                                        "ITEMS",                            //  17
                                        "VIDEOS",                           //  18
                                        "Save File?",                       //  19
                                        "SIDE",                             //  20
                                        "REVERSE SIDE",                     //  21
                                        "OPP. LEFT",                        //  22
                                        "OPP. RIGHT",                       //  23
                                        "OPP. GOAL",                        //  24 
                                        "HOME LEFT",                        //  25
                                        "HOME RIGHT",                       //  26
                                        "HOME GOAL",                        //  27
                                        "CAMERAS",                          //  28
                                        "S T.  L I N E U P",                //  29
                                        "B E N C H",                        //  30
                                        "AERIAL",                           //  31
                                        "Ok",                               //  32
                                        "Cancel",                           //  33
                                        "Settings",                         //  34
                                        "Visual",                           //  35
                                        "Show name of home team players",   //  36
                                        "Show name of opponent team players",//37
                                        "Player Appearance",                //  38
                                        "Settings",                         //  39
                                        "Animation",                        //  40
                                        "Show ball path during animation",  //  41  
                                        "Starter",                          //  42
                                        "Name",                             //  43
                                        "Num",                              //  44
                                        "1/4x",                             //  45
                                        "2.0x",                             //  46
                                        "Subst.",                           //  47 
                                        "Substitute player \"",             //  48  
                                        "\" by ",                           //  49
                                        "\"?",                              //  50 
                                        "Substitution",                     //  51
                                        "Apply to all boards",              //  52
                                        "Yes",                              //  53
                                        "No",                               //  54
                                        "Animations",                       //  55
                                        "Formations",                       //  56
                                        "Items",                            //  57
                                        "Pause",                            //  58
                                        "Resume",                           //  59
                                        "Delete Frame",                     //  60
                                        "Always ask before deleting animation frame",//   61
                                        "Permanently delete animation frame?",       //   62
                                        "Never ask again",                  //  63
                                        "Delete frame",                     //  64
                                        "PLAYERS",                          //  65
                                        "Before using the video analysis you need to save your project",//66
                                        "Image Files(*.JPG;*.JPEG;*.PNG)|*.jpg;*.jpeg;*.png",//  67
                                        "Invalid Image",                    //  68
                                        "Home Team",                        //  69
                                        "Opponent",                         //  70
                                        "Colors",                           //  71
                                        "Print",                            //  72
                                        "Videos",                           //  73
                                        "About us",                         //  74 
                                        "Striped",                          //  75
                                        "Initializing 3D",                  //  76
                                        "Starting",                         //  77
                                        "General",                          //  78
                                        "Split Lineup/Bench",               //  79
                                        "New Formation",                    //  80
                                        "New Animation",                    //  81
                                        "Notes",                            //  82
                                        "Comments",                         //  83
                                        "Formation",                        //  84
                                        "Animation",                        //  85
                                        "Save As Image",                    //  86
                                        "Save As Video",                    //  87
                                        "Output",                           //  88
                                        "Export",                           //  89
                                        "Export/Print",                     //  90
                                        "Export Board",                     //  91
                                        "MP4 Video File|*.mp4",             //  92
                                        "JPG Image|*.jpg|JPEG Image|*.jpeg",//  93
                                        "Working",                          //  94
                                        "Invalid filename",                 //  95
                                        "Exporting image",                  //  96
                                        "Image saved in: ",                 //  97
                                        "Failed to save image",             //  98
                                        "Exporting video",                  //  99
                                        "Video saved in: ",                 // 100
                                        "Failed to generate video",         // 101
                                        "Initializing",                     // 102
                                        "User cancelled",                   // 103
                                        "Animation must have more than one frame",//104
                                        "Loading",                          // 105
                                        "Loading file...",                  // 106
                                        "Saving",                           // 107
                                        "Saving File...",                   // 108
                                        "Failed to open project",           // 109
                                        "Failed to save file",              //110
                                        "pej2",                             //111
                                        "Back",                             //112
                                        "Load",                             //113
                                        "Save Team",                        //114
                                        "Saved Teams:",                     //115
                                        "Save/Load Home Team",              //116
                                        "Save/Load Opponent Team",          //117
                                        "Name: ",                           //118
                                        "Team already exists. Overwrite?",  //119
                                        "Team \"",                          //120
                                        "\" overwritten",                   //121
                                        "\" saved",                         //122
                                        "\" loaded",                        //123
                                        "Do you want to load the team \"",  //124
                                        "\" as home team?",                 //125
                                        "\" as opponent team?",             //126
                                        "Are you sure you want to delete \"",//127
                                        "Delete team",                      //128
                                        "Set as default team",              //129
                                        "Teams",							//130
                                        "To continue all changes must be applied. Continue?",//131
                                        "Save/Load Team",					//132
                                        "Player Size: ",					//133
                                        "Small",							//134
                                        "Medium",							//135
                                        "Large",							//136
                                        "Window Resolution:",				//137
                                        "Full Screen",						//138
                                        "The new window resolution will only apply next time the application is launched",//139
                                        "Import Project",           //140
                                        "Import",                   //141
                                        "Boards Imported from",     //142
                                        "Importing Project",        //143
                                        "Reading Formations ...",   //144
                                        "Reading Animations ...",   //145
                                        "Failed To Read Project",   //146
                                        "Cancelled by user",        //147
                                        "Copying Boards ...",       //148
                                        "Boards successfuly imported",//149
                                        "Failed to import board",   //150
                                        "No Board Selected",        //151
                                        "You current monitor resolution is lower than this application minimum requirement of 1024x720. Some elements may not appear correctly",//152
                                        "Applying changes ...",     //153
                                        "© 2010 LorsaLix Corporation. All rights reserved. This computer program is protected by copyright law and internation treaties.",//154
                                        "Tools",	//155
                                        "Change field of view",//156
                                        "Internal error ocurred and the application will be finished.",//157
                                        "Enable/Disable Eraser",//158
                                        "Erase all strokes",//159
                                        "Draw line",//160
                                        "Draw arrow",//161
                                        "English",//162
                                        "Portuguese",//163
                                        "The language change will take effect next SolneVan execution.",//164
                                        "Language:",		//165
                                        "Undo",		//166
                                        "Redo",		//167
                                        "Size",		//168
                                        "Restore pen colors",//169
                                        "Pen colors restored",//170
                                        "Copy Board",//171
                                        "Delete Board?",//172
                                        "Copy Home Team Formation to Current Board",//173
                                        "Copy Opp. Team Formation to Current Board",//174
                                        "Copy Ink to Current Board",//175
                                        "Video Analysis",
                                        "Position",
                                        "Goalkeeper",
                                        "Center back",
                                        "Side back",
                                        "Def. midfielder",
                                        "Att. midfielder",
                                        "Forward",
                                        "Goalkeeper",
                                        "Far",
                                        "Half",
                                        "Center",
                                        "Pivot",
                                        "Guard",
                                        "Forward",
                                        "Center",
                                        "Goalkeeper",
                                        "Defender",
                                        "Midfielder",
                                        "Striker",
                                        "Goalie",
                                        "Defender",
                                        "Forward",
                                        "3D Settings",
                                        "Performance",
                                        "Perf.",
                                        "Quality",
                                        "Licensed to: ",
                                        "Expiration Date: ",
                                        "Change Logo",
                                        "Horizontal",
                                        "Vertical",
                                        "Diagonal",
                                        "Your SolneVan license has expired. Do you want to re-activate it?",
                                        "This copy of SolneVan is not activated. Do you want to activate it?",
                                        "Your SolneVan license is about to expire. Do you want to renew it?",
                                        "There is a new version of SolneVan available. Do you want to update it?",
                                        "There was an error in the Video Analysis Tool and it needs to be closed",
                                        "SolneVan - Demo Version\r\n\r\nMore details at:\r\n\r\n www.solnevan.example",
                                        "(Demo Version) Maximum number of stored teams reached",
                                        "Your trial period has expired. Do you want to visit our Site?",//216
                                        "Prop Loosehead",
                                        "Hooker",
                                        "Prop Tighthead",
                                        "Second Row",
                                        "Flanger",
                                        "Number 8",
                                        "Scrum Half",
                                        "Fly Half",
                                        "Wing",
                                        "Inside Centre",
                                        "Outside Centre",
                                        "Wing",
                                        "Fullback",
                                        "Dashed",
                                        "https://www.youtube.com/playlist?list=PLB7wsq__KE4iLbs9OezX5t7yZeYku3Q7J",
                                        "Failed to export to Facebook",//232
                                        "Message successfuly posted in Facebook",//233
                                        "Exporting...",
                                        "Description:",
                                        "No email account available",//236
                                        "Image successfully saved",//237
                                        "No item selected.",//238
                                        "Are you sure you want to delete the selected file?",//239
                                        "All changes will be lost. Do you want to save them?",//240
                                        "All changes will be lost. Do you want to save them before creating a new project?",//241
                                        "Loading ...",//242
                                        "Saving ...",//243
                                        "Creating Project ...",//244
                                        "Are you sure you want to remove all the ink from the board?",//245
                                        "Open file", //246
                                        "Save as",//247
                                        "St. Lineup",//248,
                                        "Bench",//249
                                        "Plain", //250 
                                        "Verticaly striped",//251
                                        "Horizontaly striped",//252
                                        "Diagonaly striped",//253
                                        "Team already exists. Overwrite?",//254
                                        "Team sucessfuly saved.",//255
                                        "Rename file:",//256
                                        "R,G,B values must be between 0 and 255",//257
                                        "Take photo",//258
                                        "Choose image",//259
                                        "Stored Teams",//260
                                        "Settings",//261
                                        "Home team appearance",//262
                                        "Away team appearance",//263
                                        "Players/items size",//264
                                        "Name + Number",//265
                                        "Name",//266
                                        "Number",//267
                                        "None",//268
                                        "File already exists. Overwrite?",//269
                                        "Not available in Lite version. Would you like to go to SolneVan's GooglePlay page?",//270
                                        "In Lite version it is only possible to export to Facebook or Image.",//271
                                        "http://lorsalix.example/solnevan/redirect_android_full.html",//272
                                        "Wait...",//273
                                        "All changes will be lost. Do you want to save them before exiting?",//274
                                        "Are you sure you want to quit?",//275
                                        "Are you sure you want to delete this board?",//276
                                        "Invalid application license.",//277
                                        "Lite version is limited to 3 stored teams. Would you like to go to SolneVan Pro GooglePlay page?",//278
                                        "Enjoying SolneVan?",//279
                                        "If so, please rate it to support its development!",//280
                                        "Lite version is limited to 3 boards per project. Would you like to go to SolneVan Pro GooglePlay page?",//281
                                        "Are you sure you want to delete this animation frame?",//282
                                        "Frame: ",//283
                                        "Lite version is limited to 3 frames per animation. Would you like to go to SolneVan Pro GooglePlay page?",//284
                                        "Lite version is limited to one project. Would you like to go to SolneVan Pro GooglePlay page?",//285
                                        "Failed to export animation as video",//286
                                        "Animation successfuly exported",//287
                                        "New Feature",//288
                                        "NOW FREE - Export animation as video to: camera roll, email and facebook",//289
                                        "Failed to purchase in-app feature",
                                        "Feature successfully purchased",//291
                                        "Restore purchases",//292
                                        "Purchases successfully restored",//293
                                        "Failed to restore purchases",
                                        "Photo",//295
                                        "Centered vertical stripe",//296
                                        "Centered horizontal stripe",
                                        "Two horizontal stripes",//298
                                        "Double W",//299
                                        "Small vertical stripe",
                                        "Vertical Split",//301
                                        "Horizonal Split",
                                        "Two-colors horizontal stripes",// 303
                                        "Cross",
                                        "Single V",
                                        "Double V",
                                        "More", //307
                                        "NOW FREE - New shirt styles",
                                        "Register now on solnevan.example and get FREE access to new features (including more shirt styles), teams and boards in SolneVan. It only takes 10s or less.",
                                        "Register or log in:", //310 
                                        "Invalid email or passwords don't match",
                                        "Failed to connect to server",
                                        "User successfuly registered",//313
                                        "Email:",//314
                                        "Password:",//315
                                        "Confirm.:",//316
                                        "BasicFormations.pej2",
                                        "Show player (home team) path during animation",//318
                                        "Show player (away team) path during animation",//319
										"Animation with curved paths, file association and basic formations",//320
										"Animated Boards", 							//321
										"Static Boards", 							//322
										"Rename Board", 							//323
										"3D Tutorial", 		//324
                                        "Zoom Out", //325
                                        "Zoom In", //326
                                        "Rotate", //327
                                        "Navigate", //328
                                        "We will soon integrate SolneVan with solnevan.example accounts. Please, just take 1s of your time to register or login. You will gain access to several new features. Thanks!",//329
                                        "SolneVan account", //330
                                        "Feature not supported on Android version", //331
                                        "Reposition the entire team?", //332
                                        "Feature not supported on this iOS version", //333
                                        "Feature not supported on Mac", //334
                                        "Setter", //335
                                        "Outside Hitter", //336
                                        "Middle Blocker", //337
                                        "Opposite", //338
                                        "Libero", //339
                                        "Notes", //340
                                        "Image saved successfully", //341
                                        "Folders", //342
                                        "Projects", //343
                                        "All", //344
                                        "Rename Folder", //345
                                        "Name already exists",//346
                                        "Invalid folder name", //347
                                        "Overwrite project?", //348
                                        "Create folder", //349
                                        "Are you sure you want to delete the selected folder?", //350
                                        "You cannot delete this folder", //351
                                        "No folder selected", //352
                                        "No project selected", //353
                                        "You cannot rename this folder", //354
                                        "Open", //355
                                        "Save", //356
                                        "New Folder", //357
                                        "New project", //358
                                        "Open project", //359
                                        "Save", //360
                                        "Save as", //361
                                        "Settings", //362
                                        "Help", //363
                                        "Export", //364
                                        "Boards", //365
                                        "Field", //366
                                        "3D", //367
                                        "Menu", //368
                                        "Tools", //369
                                        "Edit", //370
                                        "Animation", //371
                                        "Controls", //372
                                        "Line", //373
                                        "Free", //374
                                        "Items", //375
                                        "Eraser", //376
                                        "Erase all", //377
                                        "Notes", //378
                                        "Delete", //379
                                        "Speed", //380
                                        "Camera", //381
                                        "Scale", //382
                                        "Exit", //383
                                        "Team settings", //384
                                        "Add player", //385
                                        "Yes", //386
                                        "No", //387
                                        "Team squad", //388
                                        "Text", //389
                                        "This is a Static Board. Do you wish to convert it to an Animation Board?", //390
                                        "Invalid folder, please try again", //391
                                        "Follow", //392
                                        "Zoom", //393
                                        "Lines", //394
                                        "Black & White field", //395
                                        "Export", //396
                                        "Image", //397
                                        "Video", //398
                                        "Document", //399
                                        "Age", //400
                                        "Weight", //401
                                        "Height", //402
                                        "Photo", //403
                                        "Advanced Mode", //404
                                        "Team", //405
                                        "Squad", //406
                                        "Export Document", //407
                                        "Teams successfully imported!", //408
                                        "Failed to import teams", //409
                                        "Teams successfully exported!", //410
                                        "Failed to export teams", //411
                                        "Importing teams", //412
                                        "Project", //413
                                        "Share", //414
                                        "Share document", //415
                                        "Circle", //416
                                        "Rectangle", //417
                                        "Bib", //418
                                        "VelroTra projects", //419
                                        "Downloaded only", //420
                                        "Search", //421
                                        "Download", //422
                                        "Last week", //423
                                        "Last month", //424
                                        "Any date", //425
                                        "Date", //426
                                        "Number of boards: ", //427
                                        "Portrait", //428
                                        "Players", //429
                                        "Space", //430
                                        "Intensity", //431
                                        "Act. Time", //432
                                        "Rest", //433
                                        "Repetitions", //434
                                        "Advanced", //435
                                        "Category", //436
                                        "Logo", //437
                                        "Favorite", //438
                                        "Team name:", //439
										"Boards selection", //440
										"This version of SolneVan is not currently associated with SolneVan project files. Would you like to set it as default version?",//441
                                        "Connections", // 442
                                        "Connectors", // 443
                                        "Color", // 444
                                        "Visible", // 445
                                        "Effects", // 446
                                        "Trail", // 447
                                        "Animate goalkeeper", // 448
                                        "Add", // 449 
									    "Highlights", // 450
									    "Poses",// 451
                                        "Select pose", // 452
                                        //Account + IAP
                                        "My account",//453
                                        "Account type",//454
                                        "Expiration date",//455
                                        "Actions",//456
                                        "Subscribe",//457
                                        "Renew",//458
                                        "Upgrade",//459
                                        "Redeem promocode",//460
                                        "Enter promocode",//461
                                        "Sign up",//462
                                        "Please sign up to redeem",//463
                                        "per year",//464
                                        "Non-verified",//465
                                        "Pro license",//466
                                        "Year license",//467
                                        "Free license",//468
                                        "Unable to verify subscription status. Please check your internet connection. Paid features will soon be turned off",//469
                                        "Includes SolneVan paid features up to the last version. New features and support are not included. Upgrade now for a promotional price and have access to constant updates and support!",//470
                                        "Includes all SolneVan features, constant updates and support.",//471
                                        "Limited features, storage and sharing options.",//472
                                        "Invalid promocode",//473
                                        "Failed to connect to server. Please check your internet connection",//474
                                        "Failed to connect to Apple server",//475
                                        "Failed to start your purchase. Please try again later",//476
                                        "Your subscription has expired! Premium features will be turned off",//477
                                        "Your subscription has expired! Please check you connection and payment to keep it active!",//478
                                        "Unable to verify your subscription. Please check your connection",//479
                                        "Unable to verify your subscription. Premium features will be turned off"//480
        };

        //PT-PT
        ptPt_Labels = new string[] {	"ANIMAÇÕES",                        //   0
                                        "POSICIONAMENTOS",                  //   1
										"Jogador",                          //   2
                                        "Abrir Projecto",                   //   3
                                        "Salvar Projecto",                  //   4
                                        "Salvar Projecto Como",             //   5
                                        "Sair",                             //   6
                                        "Visualização 3D",                  //   7
                                        "Habilitar/Desabilitar Projecção",  //   8
                                        "Novo Projecto",                    //   9
                                        "Voltar Quadro",                    //  10
                                        "Próximo Quadro",                   //  11
                                        "1/2x",                             //  12
                                        "Normal",                           //  13
                                        "1.5x",                             //  14
                                        "Tocar Animação",                   //  15
                                        "Parar Animação",                   //  16
                                        "ITENS",                            //  17
                                        "VÍDEOS",                           //  18
                                        "Salvar Modificações?",             //  19
                                        "LATERAL",                          //  20
                                        "LATERAL OPOSTA",                   //  21
                                        "ADV. ESQUERDA",                    //  22
                                        "ADV. DIREITA",                     //  23
                                        "ADV. GOL",                         //  24
                                        "CASA ESQUERDA",                    //  25
                                        "CASA DIREITA",                     //  26
                                        "CASA GOL",                         //  27
                                        "CÂMERAS",                          //  28
                                        "T I T U L A R E S",                //  29
                                        "S U P L E N T E S",                //  30
                                        "AÉREA",                            //  31
                                        "Ok",                               //  32
                                        "Cancelar",                         //  33
                                        "Configurações",                    //  34
                                        "Aparência",                        //  35
                                        "Exibir nome de jogadores da equipa de casa",//36
                                        "Exibir nome de jogadores da equipa adversária",//37
                                        "Aparência Jogador",                //  38
                                        "Configurações",                    //  39
                                        "Animação",                         //  40
                                        "Animação - Exibir caminho da bola durante",//  41 
                                        "Titular",                          //  42
                                        "Nome",                             //  43
                                        "Núm",                              //  44
                                        "1/4x",                             //  45
                                        "2.0x",                             //  46
                                        "Subst.",                           //  47 
                                        "Substituir jogador \"",            //  48  
                                        "\" por \"",                        //  49  
                                        "\"?",                              //  50 
                                        "Substituição",                     //  51
                                        "Aplicar em todas as pranchetas",   //  52
                                        "Sim",                              //  53
                                        "Não",                              //  54
                                        "Animações",                        //  55
                                        "Posicionamentos",                  //  56
                                        "Itens",                            //  57
                                        "Pausar",                           //  58
                                        "Continuar",                        //  59
                                        "Apagar quadro",                    //  60
                                        "Perguntar sempre ao remover quadro da animação",//61
                                        "Apagar quadro permanentemente?",   //  62
                                        "Não perguntar novamente",          //  63
                                        "Apagar Quadro",                    //  64
                                        "JOGADORES",                        //  65
                                        "Antes de utilizar a ferramenta de vídeo é necessário salvar um projeto",//66
                                        "Arquivos de Imagem(*.JPG;*.JPEG;*.PNG)|*.jpg;*.jpeg;*.png",//  67
                                        "Imagem Inválida",                  //  68
                                        "Equipa da Casa",                   //  69
                                        "Adversário",                       //  70
                                        "Cores",                            //  71
                                        "Imprimir",                         //  72
                                        "Vídeos",                           //  73
                                        "Sobre",                            //  74
                                        "Riscas",                           //  75
                                        "Inicializando 3D",                 //  76
                                        "Inicializando",                    //  77
                                        "Geral",                            //  78
                                        "Dividir Titular/Suplente",         //  79
                                        "Novo posicionamento",              //  80
                                        "Nova animação",                    //  81
                                        "Anotações",                        //  82
                                        "Comentários",                      //  83
                                        "Posicionamento",                   //  84
                                        "Animação",                         //  85
                                        "Salvar como Imagem",               //  86
                                        "Salvar como Vídeo",                //  87
                                        "Destino",                          //  88
                                        "Exportar",                         //  89
                                        "Exportar/Imprimir",                //  90
                                        "Exportar prancheta",               //  91
                                        "Arquivo de Vídeo MP4|*.mp4",       //  92
                                        "Imagem JPG|*.jpg|Imagem JPEG|*.jpeg",//93
                                        "Executando",                       //  94
                                        "Nome de arquivo inválido",         //  95
                                        "Exportando imagem",                //  96
                                        "Imagem guardada em: ",             //  97
                                        "Falha ao guardar imagem",          //  98
                                        "Exportando vídeo",                 //  99
                                        "Vídeo guardado em: ",              // 100
                                        "Falha ao gerar vídeo",             // 101
                                        "Inicializando",                    // 102
                                        "Cancelado por utilizador",         // 103
                                        "A animação precisa ter mais de um quadro",//104
                                        "Carregando",                       // 105
                                        "Carregando arquivo...",            // 106
                                        "Guardando",                        // 107
                                        "Guardando arquivo ...",            // 108
                                        "Falha ao abrir projeto",           // 109
                                        "Falha ao guardar arquivo",         //110
                                        "pej2",                             //111
                                        "Voltar",                           //112
                                        "Carregar",                         //113
                                        "Guardar Equipa",                   //114
                                        "Equipas Guardadas:",               //115
                                        "Guardar/Carregar Equipa da Casa",  //116
                                        "Guardar/Carregar Equipa Adversária",//117
                                        "Nome: ",                           //118
                                        "Equipa já existente. Sobrescrever?",//119
                                        "Equipa \"",                        //120
                                        "\" sobrescrita",                   //121
                                        "\" guardada",                      //122
                                        "\" carregada",                     //123
                                        "Deseja carregar a equipa guardada \"",//124
                                        "\" como equipa da casa?",          //125 
                                        "\" como equipa adversária?",       //126
                                        "Deseja realmente remover a equipa \"",//127
                                        "Remover equipa",                   //128
                                        "Tornar equipa padrão",             //129
                                        "Equipas",							//130
                                        "Para prosseguir, todas as mudanças efetuadas serão aplicadas. Deseja continuar?", //131
                                        "Guardar/Carregar equipa",			//132
                                        "Tamanho do Jogador:", 				//133
                                        "Pequeno",							//134
                                        "Médio",							//135
                                        "Grande",							//136
                                        "Tamanho da Janela:",				//137
                                        "Tela Cheia",						//138
                                        "O novo tamanho da janela só será aplicado na próxima execução da aplicação",//139
                                        "Importar Projecto",        //140
                                        "Importar",                 //141
                                        "Pranchetas importadas de", //142
                                        "Importando Projecto",      //143
                                        "Lendo posições ...",       //144
                                        "Lendo animações ...",      //145
                                        "Falha ao ler projecto",    //146
                                        "Cancelado pelo utilizador",//147
                                        "Copiando pranchetas ...",  //148
                                        "Pranchetas importadas com sucesso",//149
                                        "Falha ao importar prancheta",//150
                                        "Nenhuma prancheta selecionada",//151
                                        "A resolução atual de seu monitor é menor do que o mínimo exigido pela aplicação de 1024x720. Alguns elementos podem não aparecer corretamente",//152
                                        "Aplicando mudanças ...",   //153
                                        "© 2010 LorsaLix Corporation. Todos os direitos reservados. Este programa é protegido por leis de direitos autorais do Brasil e tratados internacionais. Em caso de dúvidas contate nosso departamento jurídico em info@lorsalix.example.",//154
                                        "Ferramentas",//155
                                        "Trocar campo de visão",//156
                                        "Um erro interno ocorreu e a aplicação precisará ser fechada.",//157
                                        "Ativar/Desativar Borracha",//158
                                        "Limpar todos os traços",//159
                                        "Desenhar linha",//160
                                        "Desenhar seta",//161
                                        "Inglês",//162
                                        "Português",//163
                                        "A mudança de língua só será aplicada na próxima execução do SolneVan.",//164
                                        "Idioma:",		//165
                                        "Desfazer",		//166
                                        "Refazer",		//167
                                        "Tam.:",		//168
                                        "Restaurar cores da caneta",//169
                                        "Cores da caneta restauradas",//170
                                        "Copiar Prancheta",//171
                                        "Apagar",//172
                                        "Copiar Equipa da Casa para Prancheta Atual",//173
                                        "Copiar Equipa Adversária para Prancheta Atual",//174
                                        "Copiar Tinta para Prancheta Atual",//175
                                        "Análise de Vídeos",
                                        "Posição",
                                        "GR",
                                        "Central",
                                        "Lateral",
                                        "MD",
                                        "MO",
                                        "Avançado",
                                        "Goleiro",
                                        "Ponta",
                                        "Meia",
                                        "Armador",
                                        "Pivô",
                                        "Ala",
                                        "Armador",
                                        "Pivô",
                                        "Goleiro",
                                        "Fixo",
                                        "Ala",
                                        "Pivô",
                                        "Goleiro",
                                        "Defensor",
                                        "Atacante",
                                        "Configurações 3D",
                                        "Desempenho",
                                        "Desemp.",
                                        "Qualidade",
                                        "Licenciado para: ",
                                        "Data de Expiração: ",
                                        "Trocar escudo",
                                        "Horizontal",
                                        "Vertical",
                                        "Diagonal",
                                        "A tua licença do SolneVan expirou. Pretendes renovar?",
                                        "A tua licença do SolneVan ainda não foi activada. Pretendes activar?",
                                        "A tua licença do SolneVan está próxima da expiração. Pretendes renovar?",
                                        "Existe uma atualização para o SolneVan. Pretendes visitar o site para fazer o download?",
                                        "Houve um erro na ferramenta de Análise de Vídeos e ela precisa ser fechada",
                                        "SolneVan - Versão Demo\r\n\r\nSaiba mais em:\r\n\r\nwww.solnevan.example",
                                        "(Versão Demo) Número máximo de equipas alcançado",
                                        "Tua versão Demo do SolneVan expirou. Pretendes visitar nosso site?",//216
                                        "Pilar aberto",
                                        "Hooker",
                                        "Pilar fechado",
                                        "Segunda linha",
                                        "Terceira linha",
                                        "Oitavo",
                                        "Half scrum",
                                        "Abertura",
                                        "Ponta",
                                        "Primeiro centro",
                                        "Segundo centro",
                                        "Ponta",
                                        "Fullback",//229
                                        "Tracejado",
                                        "https://www.youtube.com/playlist?list=PLB7wsq__KE4isBaAIrI1DMjj3x3HYPQ4_",
                                        "Falha ao tentar exportar via Facebook",//232
                                        "Mensagem postada com sucesso no Facebook",//233
                                        "Exportando...",
                                        "Legenda:",
                                        "Nao ha uma conta de email configurada",//236
                                        "Imagem salva com sucesso",//237
                                        "É necessário selecionar um item",//238
                                        "Tem certeza de que deseja apagar o arquivo selecionado?",//239
                                        "As modificações realizadas serão perdidas. Deseja gravá-las antes de abrir um projeto?",//240
                                        "As modificações realizadas serão perdidas. Deseja gravá-las antes de criar um novo projeto?",//241
                                        "Carregando ...",//242
                                        "Salvando ...",//243
                                        "Criando Projecto ...",//244
                                        "Tem certeza de que deseja apagar toda as marcações da prancheta?",//245
                                        "Abrir arquivo", //246
                                        "Salvar como",//247
                                        "Titulares",//248,
                                        "Reservas",//249
                                        "Liso", //250 
                                        "Listras verticais",//251
                                        "Listras horizontais",//252
                                        "Listras diagonais", //253
                                        "Time já existente. Sobrescrever?",//254
                                        "Time armazenado com sucesso.",//255
                                        "Renomear arquivo:",//256
                                        "O valor deve ser entre 0 e 255",//257
                                        "Tirar foto",//258
                                        "Escolher imagem",//259
                                        "Times Salvos",//260
                                        "Configurações",//261
                                        "Aparência time da casa",//262
                                        "Aparência time de fora",//263
                                        "Tamanho jogadores/itens",//264
                                        "Número + Nome",//265
                                        "Nome",//266
                                        "Número",//267
                                        "Nenhum", //268
                                        "Já existe um arquivo com esse nome. Deseja sobrescrevê-lo?",//269
                                        "Não disponível na versão Lite. Deseja visitar o GooglePlay para conhecer a versão completa?",//270
                                        "Na versão Lite é possível apenas exportar para o Facebook ou salvar como imagem.",//271
                                        "http://lorsalix.example/solnevan/redirect_android_full.html",//272
                                        "Aguarde...",//273
                                        "As modificações realizadas serão perdidas. Deseja gravá-las antes de sair?",//274
                                        "Você tem certeza que deseja sair?",//275
                                        "Tem certeza de que deseja remover essa prancheta?",//276
                                        "Não foi possível verificar a validade dessa aplicação.",//277
                                        "Número máximo de times armanzenados, na versão Lite, atingido. Deseja visitar o GooglePlay para conhecer a versão Pro?",//278
                                        "Gostou do SolneVan?",//279
                                        "Se sim, por favor avalie-o para continuarmos sua evolução!",//280
                                        "Número máximo de pranchetas por projeto, na versão Lite, atingido. Deseja visitar o GooglePlay para conhecer a versão Pro?",//281
                                        "Tem certeza de que deseja remover esse quadro da animação?",//282
                                        "Quadro: ",//283
                                        "Número máximo de quadros de animação, na versão Lite, atingido. Deseja visitar o GooglePlay para conhecer a versão Pro?",//284
                                        "A versão Lite é limitada a um projeto. Deseja visitar o GooglePlay para conhecer a versão Pro?",//285
                                        "Falha ao exportar animação como vídeo",//286
                                        "Animação exportada com sucesso",//287
                                        "Nova funcionalidade",//288
                                        "AGORA GRATUITO - Exportação de animação em vídeo para: Galeria da Câmera, Email e Facebook",//289
                                        "Falha na aquisição de funcionalidade",
                                        "Funcionalidade adquirida com sucesso",//291
                                        "Restaurar compras",//292
                                        "Compras restauradas com sucesso",//293
                                        "Falha ao restaurar compras",
                                        "Foto",//295
                                        "Faixa vertical central",//296
                                        "Faixa horizontal central",
                                        "Duas faixas horizontais",//298
                                        "Duplo W",//299
                                        "Faixa simples vertical",
                                        "Divisão Vertical",//301
                                        "Divisão Horizontal",
                                        "Faixas horizontais de duas cores",// 303
                                        "Cruz",
                                        "V simples",
                                        "Duplo V",
                                        "Mais",//307
                                        "AGORA GRATUITO - Novos uniformes",
                                        "Cadastre-se agora no solnevan.example e tenha acesso gratuito a novas funcionalidades (incluindo novas camisas), times e pranchetas no SolneVan. Vai lhe tomar menos de 10s.",
                                        "Cadastre-se ou logue:",//310 
                                        "Email inválido ou senhas não conferem",
                                        "Falha ao contatar servidor",
                                        "Cadastro realizado com sucesso!",//313
                                        "Email:",//314
                                        "Senha:",//315
                                        "Confirm.:",//316
                                        "FormaçõesBásicas.pej2",
                                        "Animação - Exibir caminho jogador (equipa da casa)",//318
                                        "Animação - Exibir caminho jogador (equipa de fora)",//319
										"Animação com caminhos em curva, associação de arquivos e formações básicas", //320
										"Pranchetas Animadas", 							//321
										"Pranchetas Estáticas",							//322
										"Renomear Prancheta", 							//323
										"Tutorial 3D", //324
                                        "Afastar", //325
                                        "Aproximar", //326
                                        "Rotacionar", //327
                                        "Mover", //328
                                        "Em breve o SolneVan se integrará com as contas do solnevan.example. Tome 1s de seu tempo e se cadastre ou faça o login. Automaticamente você terá acesso à diversas novas funcionalidades. Obrigado!",//329
                                        "Conta do SolneVan", //330
                                        "Funcionalidade não suportada na versão Android", //331
                                        "Reposicionar todo o time?", //332
                                        "Funcionalidade não suportada nesta versão do iOS", //333
                                        "Funcionalidade não suportada no Mac", //334
                                        "Levantador", //335
                                        "Ponteiro", //336
                                        "Central", //337
                                        "Oposto", //338
                                        "Líbero", //339
                                        "Notas", //340
                                        "Imagem salva com sucesso", //341
                                        "Pastas", //342
                                        "Projectos", //343
                                        "Todos", //344
                                        "Renomear Pasta", //345
                                        "Nome já existe",//346
                                        "Nome de pasta inválido", //347
                                        "Sobrescrever o projecto?", //348
                                        "Criar pasta", //349
                                        "Tem certeza que deseja deletar a pasta selecionada?", //350
                                        "Não é possível deletar essa pasta", //351
                                        "Não há pasta selecionada", //352
                                        "Não há projecto selecionado", //353
                                        "Não é possível renomear esta pasta", //354
                                        "Abrir", //355
                                        "Salvar", //356
                                        "Nova Pasta", //357
                                        "Novo projeto", //358
                                        "Abrir projeto", //359
                                        "Salvar", //360
                                        "Salvar como", //361
                                        "Configurações", //362
                                        "Ajuda", //363
                                        "Exportar", //364
                                        "Pranchetas", //365
                                        "Campo", //366
                                        "3D", //367
                                        "Menu", //368
                                        "Ferramentas", //369
                                        "Edição", //370
                                        "Animação", //371
                                        "Controles", //372
                                        "Retas", //373
                                        "Livre", //374
                                        "Itens", //375
                                        "Borracha", //376
                                        "Apagar tudo", //377
                                        "Notas", //378
                                        "Excluir", //379
                                        "Velocidade", //380
                                        "Câmera", //381
                                        "Escala", //382
                                        "Sair", //383
                                        "Configurações de time", //384
                                        "Adicionar jogador", //385
                                        "Sim", //386
                                        "Não", //387
                                        "Elenco do time", //388
                                        "Texto", //389
                                        "Essa é uma prancheta estática. Deseja convertê-la para uma prancheta de animação?", //390
                                        "Directório inexistente, por favor tente de novo", //391 
                                        "Seguir", //392
                                        "Zoom", //393 
                                        "Linhas", //394
                                        "Campo preto e branco", //395
                                        "Exportar", //396
                                        "Imagem", 	//397
                                        "Vídeo", //398
                                        "Documento", //399
                                        "Idade", //400
                                        "Peso", //401
                                        "Altura", //402
                                        "Foto", //403
                                        "Modo Avançado", //404
                                        "Time", //405
                                        "Elenco", //406
                                        "Exportação de Document", //407
                                        "Times importados com sucesso!", //408
                                        "Falha ao importar times", //409
                                        "Times exportados com sucesso!", //410
                                        "Falha ao exportar times", //411
                                        "Importando Times", //412
                                        "Projecto", //413
                                        "Compartilhar", //414
                                        "Compartilhar documento", //415
                                        "Círculo", //416
                                        "Retângulo", //417
                                        "Colete", //418
                                        "Projectos VelroTra", //419
                                        "Apenas baixados", //420
                                        "Buscar", //421
                                        "Baixar", //422
                                        "Última semana", //423
                                        "Último mês", //424
                                        "Qualquer data", //425
                                        "Data", //426
                                        "Número de pranchetas: ",  //427
                                        "Vertical", //428
                                        "Jogadores", //429
                                        "Área", //430
                                        "Intensidade", //431
                                        "Duração", //432
                                        "Descanso", //433
                                        "Repetições", //434
                                        "Avançado", //435
                                        "Categoria", //436
                                        "Escudo", //437
                                        "Favorito", //438
                                        "Nome de equipa",//439
                                        "Seleção de pranchetas", //440
                                        "Esta versão do SolneVan atualmente não está associada com arquivos de projeto do SolneVan. Você gostaria de defini-lá como versão padrão?",//441
                                        "Conexões", // 442
                                        "Conectores", // 443
                                        "Cor", // 444
                                        "Visível", // 445
                                        "Efeitos", // 446
                                        "Rastro", // 447
                                        "Animar goleiro", // 448
                                        "Adicionar", // 449 
									    "Destaques", // 450
									    "Poses",// 451
                                        "Selecionar pose", // 452
                                        //Account
                                        "Minha conta",//453
                                        "Tipo da conta",//454
        								"Data de expiração",//455
        								"Ações",//456
        								"Assinar",//457 
        								"Renovar",//458
        								"Upgrade",//459
										"Validar promocode",//460
										"Insira o promocode",//461
										"Entrar",//462
										"Entre sua conta para validar promocode",//463
										"por ano",//464
										"Não verificado",//465
										"Licença pro",//466
										"Licença anual",//467
										"Licença grátis",//468
										"Não foi possível verificar sua assinatura. Por favor, verifique sua conexão. Funcionalidades pagas serão desabilitadas logo.",//469
										"Inclui todas as funcionalidades pagas até a última versão. Novas funcionalidades e suporte não inclusos. Faça o upgrade por preço promocional para ter acesso às novas funcionalidades, suporte e atualizações constantes.",//470
										"Inclui todas as funcionalidades pagas do SolneVan, updates constantes e suporte.",//471                                       
										"Funcionalidades, armazenamento e compartilhamentos limitados.",//472
										"Promocode inválido",//473
										"Falha ao conectar com o servidor. Verifique sua conexão",//474
										"Falha ao conectar com o servidor da Apple",//475
										"Falha ao iniciar a compra. Tente novamente",//476
										"Sua assinatura expirou! As funcionalidades pagas serão desativadas :(",//477
										"Sua assinatura expirou! Por favor, verifique sua conexão e o pagamento da assinatura para mante-la ativa!",//478
										"Não foi possível verificar sua assinatura. Por favor, verifique sua conexão",//479
										"Não foi possível verificar sua assinatura. As funcionalidades pagas serão desativadas :("//480
    };

        //  IT
        itIt_Labels = new string[] {    "ANIMAZIONI",                        //   0
                                        "FORMAZIONI",                       //   1
                                        "Giocatore",                           //   2
                                        "Apri progetto",                     //   3
                                        "Salva progetto",                     //   4
                                        "Salva progetto come..",              //   5
                                        "Esci",                             //   6
                                        "Vista 3d",                          //   7
                                        "Abilita due monitor",              //   8
                                        "Nuovo Progetto",                      //   9
                                        "Frame Precedente",                   //  10
                                        "Nuovo Frame",                       //  11
                                        "1/2x",                             //  12
                                        "Normale",                           //  13
                                        "1.5x",                             //  14
                                        "Inizia animazione",                   //  15
                                        "Ferma animazione",                   //  16
                                        "OGGETTI",                            //  17
                                        "VIDEO",                           //  18
                                        "Salva file?",                       //  19
                                        "LATO",                             //  20
                                        "LATO OPPOSTO",                     //  21
                                        "OPPOSTO DI SINISTRA",              //  22
                                        "OPPOSTO DI DESTRA",                //  23 
                                        "OPPOSTO ALLA PORTA?",              //  24
                                        "CASA DI SINISTRA",                 //  25
                                        "CASA DI DESTRA",                   //  26
                                        "CASA DI PORTA",                    //  27
                                        "CAMERE",                           //  28
                                        "ALLINEA",              //  29
                                        "PANCHINA",                 //  30
                                        "AEREA",                            //  31
                                        "Ok",                               //  32
                                        "Cancella",                           //  33
                                        "Impostazioni",                         //  34
                                        "Vista",                             //  35
                                        "Mostra il nome della squadra di casa",//36
                                        "Mostra il nome della squadra avversaria",//37
                                        "Aspetto giocatore",                //  38
                                        "Impostazioni",                         //  39
                                        "Animazione",                        //  40
                                        "Mostra la palla durante l'animazione",//  41 
                                        "Inizio",                        //  42
                                        "Nome",                             //  43
                                        "Numero",                              //  44
                                        "1/4x",                             //  45
                                        "2.0x",                             //  46
                                        "Sostituto",                           //  47 
                                        "Giocatore sostituito \"",            //  48  
                                        "\" da",                            //  49  
                                        "\"?",                              //  50 
                                        "Sostituzione",                     //  51
                                        "Applica a tutte le lavagne",                //  52
                                        "Si",                              //  53
                                        "No",                              //  54
                                        "Animazioni",                      //  55
                                        "Formazioni",                   //  56
                                        "Oggetti",                            //  57
                                        "Pausa",                          //  58
                                        "Ricominciare",                        //  59
                                        "Cancella frame",                  //  60
                                        "Chiedi sempre prima di cancellare un frame",          //  61
                                        "Cancella permanentemente il frame?",   //  62
                                        "Non chiedermelo piú",     //  63
                                        "Cancella frame",                   //  64
                                        "GIOCATORI",                        //  65
                                        "Prima di usare la video analisi è necessario salvare il vostro progetto",//  66
                                        "Imagine file(*.JPG;*.JPEG;*.PNG)|*.jpg;*.jpeg;*.png",//  67
                                        "Immagina non Valida",                  //  68
                                        "Squadra di Casa",                     //  69
                                        "Avversari",                       //  70
                                        "Colori",                           //  71
                                        "Stampa",                         //  72
                                        "Video",                       //  73
                                        "Informazioni su di noi",                          //  74
                                        "A righe",                  //  75
                                        "Iniziazione 3d",                    //  76
                                        "Inizio",                         //  77
                                        "Generale",                        //  78
                                        "Dividere squadra",        //  79
                                        "Nuova Formazione",             //  80
                                        "Nuova Animazione",                 //  81
                                        "Note",                            //  82
                                        "Commenti",                        //  83
                                        "Formazione",                     //  84
                                        "Animazione",                      //  85
                                        "Salva come immagine",            //  86
                                        "Salva come video",            //  87
                                        "Uscita",                      //  88
                                        "Esportare",                     //  89
                                        "Esportare/Stampare",               //  90
                                        "Esporta Lavagna",                //  91
                                        "MP4 Vídeo File|*.mp4",       //  92
                                        "JPG Image|*.jpg|JPEG Image|*.jpeg",//93
                                        "Lavoro",                        //  94
                                        "Nome non valido",           //  95
                                        "Esportare immagine",               //  96
                                        "Immagine da salvare in:",          //  97
                                        "Salvataggio immagine fallito",     //  98
                                        "Esportazione video",               // 99
                                        "Video salvato in",                 // 100
                                        "Creazione video fallita",          // 101
                                        "Iniziazione",                      // 102
                                        "Utente cancellato",                // 103
                                        "L'animazione deve avere piu' di un frame",//104
                                        "Caricamento",                      // 105
                                        "Caricamento file...",              // 106
                                        "Salvataggio",                      // 107
                                        "Salvataggio file..",           // 108
                                        "Impossibile aprire il progetto",   // 109
                                        "Impossibile salvare il file",      //110
                                        "pej2",                             //111
                                        "Indietro",                           //112
                                        "Caricare",                           //113
                                        "Salvataggio squadra",                //114
                                        "Salvatiggio squadre",              //115
                                        "Salva/Carica squadra di casa",//116
                                        "Salva/Carica squadra avversaria",//117
                                        "Nome:",                          //118
                                        "La squadra esiste già, sovrascrivere?",  //119
                                        "Squadra \"",                       //120
                                        "\" sovrascrittura",                    //121
                                        "\" salvata",                        //122
                                        "\" caricata",                       //123
                                        "Vuoi caricare la squadra \"",      //124
                                        "\" come squadra di casa?",         //125 
                                        "\" come squadra avversaria?",       //126
                                        "Sei sicuro di voler cancellare \"",//127
                                        "Cancella squadra",                   //128
                                        "Imposta il team di default",      //129
                                        "Squadre",                        //130
                                        "Per continuare tutti i cambiamenti devono essere applicati, continuare?", //131
                                        "Salvare/Caricare squadra",           //132
                                        "Dimensione Giocatore:",                //133
                                        "Piccolo",                         //134
                                        "Medio",                          //135
                                        "Grande",                        //136
                                        "Risoluzione dello schermo:",     //137
                                        "Schermo Intero",                      //138
                                        "La nuova dimensione dello schermo sarà applicato al prossima volta che l'applicazione sarà lanciata",//139
                                        "Importa Progetto",                 //140
                                        "Importa",                          //141
                                        "Lavagne Importate da",               //142
                                        "Importazione Progetto",             //143
                                        "Lettura delle Formazioni...",       //144
                                        "Lettura delle Animazioni...",        //145
                                        "Impossibile leggere il progetto",   //146
                                        "Cancellato dall'utente",           //147
                                        "Copiatura lavagne...",              //148
                                        "Lavagne importate correttamente",    //149
                                        "Impossibile importare la lavagna", //150
                                        "Nessuna lavagna selezionata",      //151
                                        "La risoluzione del vostro monitor è troppo bassa rispetto al minimo richiesto di 1024x720. alcuni elementi potrebbero non apparire correttamente",//152
                                        "Modifiche cambiate...",                 //153
                                        "© 2010 LorsaLix Corporation. Tutti i diritti sono riservati, questo programma è protetto dalle leggi sul copyright.",//154
                                        "Strumenti",	//155
                                        "Cambia visione di campo",//156
                                        "Si è verificato un errore interno, l'applicazione sarà chiusa",//157
                                        "Abilita – disabilita - cancella",//158
                                        "Cancella tutte le corse",//159
                                        "Disegna linea",//160
                                        "Disegna una freccia",//161
                                        "Inglese",//162
                                        "Portoghese",//163
                                        "Il nuovo linguaggio selezionato sarà effettivo dalla prossima apertura di tp.",//164
                                        "Lingua",		//165
                                        "Annullare",		//166
                                        "Rifare",		//167
                                        "Dimensione",		//168
                                        "Ripristina il colore della penna",//169
                                        "Colore della penna ripristinato",//170
                                        "Copia lavagna",//171
                                        "Cancella lavagna?",//172
                                        "Copia la formazione della squadra di casa nella lavagna corrente",//173
                                        "Copia la formazione avversaria nella lavagna corrente",//174
                                        "Copia il collegamento nella lavagna corrente",//175
                                        "Video Analysis",
                                        "Posizione",
                                        "Portiere",
                                        "Difensore centrale",
                                        "Terzino",
                                        "Centrocampista difensivo",
                                        "Centrocampista offensivo",
                                        "Attaccante",
                                        "Portiere",
                                        "Lontano",
                                        "Metà",
                                        "Centro",
                                        "Pivot",
                                        "Guardia",
                                        "Attaccante",
                                        "Centro",
                                        "Portiere",
                                        "Difensore",
                                        "Centrocampista",
                                        "Attaccante",
                                        "Portiere",
                                        "Difensore",
                                        "Attaccante",
                                        "Impostazioni 3d",
                                        "Performance",
                                        "Perf.",
                                        "Qualità",
                                        "Licenza di",
                                        "Data di scadenza",
                                        "Cambia logo",
                                        "Orizzontale",
                                        "Verticale",
                                        "Diagonale",
                                        "La tua licenza solnevan è terminata, vuoi riattivarla?",
                                        "La copia di solnevan non è attivata, vuoi attivarla?",
                                        "La tua licenza di solnevan è vicina alla scadenza, vuoi rinnovarla?",
                                        "C'è una nuova versione di solnevan disponbile, vuio scaricarla?",
                                        "Si è verificato un errore nella video analisi ed è necessario chiuderla.",
                                        "SOLNEVAN VERSIONE DEMO. PIU DETTAGLI SU:  www.solnevan.example",
                                        "Versione demo, il massimo numero di squadra è stato raggiunto",
                                        "Il tuo periodo di prova è scaduto, vuoi visitare il nostro sito?",//216
                                        "Prop Loosehead",
                                        "Ladro",
                                        "Prop TightHead",
                                        "Seconda fila",
                                        "Flanger",
                                        "Numero 8",
                                        "Mediano di mischia",
                                        "Fly half",
                                        "Ala",
                                        "INSIDE CENTRE",
                                        "OUTSIDE CENTRE",
                                        "WING",
                                        "FULLBACK",
                                        "TRATTEGGIATA",
                                        "https://www.youtube.com/playlist?list=PLB7wsq__KE4iLbs9OezX5t7yZeYku3Q7J",
                                        "Impossibile esportare su facebook",//232
                                        "Messaggio postato su facebook con successo",//233
                                        "Esportazione...",
                                        "Descrizione:",
                                        "Nuovo account mail disponbile",//236
                                        "Immagine salvata con successo",//237
                                        "Nessun oggetto selezionato",//238
                                        "Sei sicuro di voler cancellare il file selezionato",//239
                                        "Tutti i cambiamenti andranno persi, vuoi salvare?",//240
                                        "Tutti i cambimenti andranno persi, vuoi effettuare un salvataggio prima di creare un nuovo progetto?",//241
                                        "Caricamento...",//242
                                        "Salvataggio...",//243
                                        "Crezione progetto...",//244
                                        "Sei sicuro di voler rimuovere tutti i collegamenti dalla lavagna?",//245
                                        "Apri file", //246
                                        "Salva come",//247
                                        "Titolare",//248,
                                        "Panchina",//249
                                        "Lisa", //250 
                                        "Righe verticali",//251
                                        "Righe orizzontali",//252
                                        "Righe diagonali", //253
                                        "La squadra esiste già , vuoi sovrascriverla?",//254
                                        "La squdara è stata salvata con successo",//255
                                        "Rinominare file",//256
                                        "R,G,B values must be between 0 and 255",//257
                                        "Scatta Foto",//258
                                        "Scegli immagine",//259
                                        "Carica/Salva",//260
                                        "Settaggi",//261
                                        "Aspetto  squadra di casa",//262
                                        "Aspetto squadra ospite",//263
                                        "Giocatori/oggetti dimensione",//264
                                        "Nome + numero",//265
                                        "Nome",//266
                                        "Numero",//267
                                        "Nessuno", //268
                                        "Il file esiste già, sovrascriverlo?",//269
                                        "Non disponibile nella versione gratuita, vuoi andare alla pagina di solnevan in google play?",//270
                                        "Nella versione lite è solo possibile esportare in facebook o come immagine",//271
                                        "http://lorsalix.example/solnevan/redirect_android_full.html",//272
                                        "Attesa....",//273
                                        "Tutte le modifiche andranno perse, vuoi salvare prima di uscire?",//274
                                        "Sei sicuro di voler chiudere?",//275
                                        "Sei sicuro di voler cancellare questa lavagna?",//276
                                        "Licenza non valida",//277
                                        "La versione gratuita è limitata a 3 squadre, vuoi andare alla pagina di solnevan pro su google play?",//278
                                        "Ti piace solnevan?",//279
                                        "Se è cosi, votaci aiutando lo sviluppo del programma",//280
                                        "La versione gratuita è limitata a 3 lavagne per progetto, vuoi andare sulla pagina di solnevan pro su google play?",//281
                                        "Sei sicuro di voler cancellare il frame d'animazione?",//282
                                        "Frame",//283
                                        "La versione gratuita è limitata a 3 frames per animazione, vuoi andare sulla pagina di solnevan pro su google play?",//284
                                        "La versione gratuita è limitata a un solo progetto, vuoi andare sulla pagina di solnevan pro su google play",//285
                                        "È fallito il tentativo di esportare l'animazione  come video",//286
                                        "Animazione esportata con successo",//287
                                        "Nuova caratteristica",//288
                                        "Ora gratis – esportare un animazione come video sul camera roll, email o facebook",//289
                                        "Non è riuscito a acquisto",
                                        "Acquistato con successo",//291
                                        "Ripristinare gli acquisti",//292
                                        "Acquistato con successo",//293
                                        "Impossibile ripristinare gli acquisti",
                                        "Foto",//295
                                        "Centrato con righe verticali",//296
                                        "Centrato con righe orizzontali",
                                        "Due righe orizzontali",//298
                                        "Doppia W",//299
                                        "Righe verticali piccole",
                                        "Split verticale",//301
                                        "Split orizzontale",
                                        "Righe orizzontali a due colori",// 303
                                        "Cross",
                                        "V singola",
                                        "Doppia V",
                                        "Ancora", //307
                                        "Ora gratis un nuovo stile di maglia",
                                        "Registrati ora su solnevan.example e ottieni gratuitamente un accesso gratuto con nuove caratteristiche come nuovi stili di maglia, squadre, lavagne. è solo per 10s o meno.",
                                        "Registrati o effettua il log in:", //310 
                                        "Password o mail errata",
                                        "Impossibile connettersi al server",
                                        "L'utente registrato correttamente",//313
                                        "Email",//314
                                        "Password:",//315
                                        "Conferma:",//316
                                        "BasicFormations.pej2",
                                        "Mostra il percorso dei giocatori di casa durante l'animazione",//318
                                        "Mostra il percorso dei giocatori avversari durante l'animazione",//319
										"ANIMATION WITH CURVED PATHS, FILE ASSOCIATION AND BASIC FORMATIONS", //320
										"Lavagne animate", 							//321
										"Lavagne statiche", 							//322
										"Rinomina lavagna", 							//323
										"Tutorial 3d", //324
                                        "Zoom indietro", //325
                                        "Zoom avanti", //326
                                        "Gira", //327
                                        "Naviga", //328
                                        "Dovrà presto integrare solnevan con il suo account, per cortesia , utilizzi 1 secondo del suo tempo per registrarsi e accedere a nuove funzionalità. Grazie", //329
                                        "SolneVan account", //330
                                        "Caratteristica non supportata su android", //331
                                        "Riposizionare l'intera squadra?", //332
                                        "Caratteristica non supportata su iOs", //333
                                        "Caratteristica non supportata su Mac", //334
                                        "SETTER", //335
                                        "OUTSIDE HITTER", //336
                                        "MIDDLE BLOCKER", //337
                                        "OPPOSITE", //338
                                        "LIBERO", //339
                                        "Note", //340
                                        "Immagine salvata con successo", //341
                                        "Cartelle", //342
                                        "Progetti", //343
                                        "Tutti i progetti", //344
                                        "Rinomina cartella", //345
                                        "Il nome esiste già", //346
                                        "Non della cartella non valido", //347
                                        "Sovrascrivere progetto?", //348
                                        "Crea cartella", //349
                                        "Sei sicuro di voler cancellare la cartella selezionata?", //350
                                        "Non puoi cancellare questa cartella", //351
                                        "Nessuna cartella selezionata", //352
                                        "Nessun progetto selezionato", //353
                                        "Non puoi rinominare questa cartella", //354
                                        "Apri", //355
                                        "Salva", //356
                                        "Nuova cartella", //357
                                        "Nuovo progetto", //358
                                        "Apri progetto", //359
                                        "Salva", //360
                                        "Salva come", //361
                                        "Settaggi", //362
                                        "Aiuto", //363
                                        "Esporta", //364
                                        "Lavagna", //365
                                        "Campo", //366
                                        "3D", //367
                                        "Menu", //368
                                        "Strumenti", //369
                                        "Costruisci", //370
                                        "Animazione", //371
                                        "Controlli", //372
                                        "Linea", //373
                                        "Libero", //374
                                        "Oggetti", //375
                                        "Gomma", //376
                                        "Cancella tutto", //377
                                        "Note", //378
                                        "Cancella", //379
                                        "Velocità", //380
                                        "Camera", //381
                                        "Scala", //382
                                        "Uscita", //383
                                        "Settaggi squadra", //384
                                        "Aggiungi giocatore", //385
                                        "Si", //386
                                        "No", //387
                                        "Roster squadra", //388
                                        "Testo", //389
                                        "Esto è una lavagne statiche. Desiderate convertirlo in una lavagne animate?", //390
                                        "Non della cartella non valido, si prega di riprovare", //391
                                        "Seguire", //392
                                        "Zumata", //393
                                        "Linee", //394
                                        "Campo in bianco e nero", //395
                                        "Esportare", //396
                                        "Immagine", //397
                                        "Video", //398
                                        "Documento", //399
                                        "Età", //400
                                        "Peso", //401
                                        "Statura", //402
                                        "Foto", //403
                                        "Modalità Avanzata", //404
                                        "Squadra", //405
                                        "Squadra", //406
                                        "Documento di Esportazione", //407
                                        "Squadre importate correttamente!", //408
                                        "Impossibile importare le squadre", //409
                                        "Squadre esportare correttamente!", //410
                                        "Impossibile esportare le squadre", //411
                                        "Importazione", //412
                                        "Progetto", //413
                                        "Condividi", //414
                                        "Condividi il documento", //415
                                        "Cerchio", //416
                                        "Rettangolo", //417
                                        "Casacca", //418
                                        "Progetti VelroTra", //419
                                        "Scaricato solo", //420
                                        "Cercare", //421
                                        "Scaricare", //422
                                        "Settimana scorsa", //423
                                        "Mese scorso", //424
                                        "Qualsiasi data", //425
                                        "Data", //426
                                        "Numero di lavagne",  //427
                                        "Verticale", //428
                                        "Giocatori", //429
                                        "Spazio", //430
                                        "Intensità", //431
                                        "Durata", //432
                                        "Recupero", //433
                                        "Ripetizioni", //434
                                        "Avanzate", //435
                                        "Categoria", //436
                                        "Logo", //437
                                        "Preferito", //438
                                        "Nome della squadra:",//439
                                        "Selezione di lavagne", //440
                                        "Questa versione di SolneVan attualmente non è configurata per aprire automaticamente i file progetto di SolneVan. Vuoi impostarla adesso come predefinita?",//441
                                        "Connessioni", // 442
                                        "Connettori", // 443
                                        "Colore", // 444
                                        "Visibile", // 445
                                        "Effetti", // 446
                                        "Percorso", // 447
                                        "Anima il portiere", // 448
                                        "Aggiungi", // 449 
									    "Evidenziatori", // 450
									    "Pose",// 451
                                        "Selezionare posa", // 452
                                        //Account
                                        "Il mio account",//453
                                        "Tipo di account",//454
        								"Data di scadenza",//455
        								"Azioni",//456
        								"Sottoscrivi",//457
        								"Rinnova",//458
        								"Aggiorna",//459
										"Riscatta promocode",//460
										"Inserisci il promocode",//461
										"Registrati",//462
										"Per favore, iscriviti per riscattare il promocode",//463
										"per anno",//464
										"Non verificato",//465
										"Licenza Pro",//466
										"Licenza Anualle",//467
										"Licenza Gratuita",//468
										"È stato impossibile verificare lo stato della sottoscrizione, per favore controlla la connessione internet. Le funzionalità a pagamento potrebbero disattivarsi a breve.",//469
										"Include tutte le funzionalità a pagamento di SolneVan fino all'ultima versione. Nuove funzionalità e supporto non sono inclusi. Con una piccola integrazione è possibile ottenere gli aggiornamenti di SolneVan e il supporto.",//470
										"Include tutte le funzionalità a pagamento di SolneVan",//471
										"Caratteristiche limitate, salvataggio e opzioni di condivisione.",//472
										"Promocode non valido",//473
										"Impossibile eseguire la connessione con il server",//474
										"Impossibile eseguire la connessione con il server Apple",//475
										"Impossibile avviare Acquisto",//476
										"Abbonamento scaduto, le funzionalità a pagamento saranno indisponibili.",//477
										"Abbonamento scaduto, si prega di controllare la connettività a Internet e l’avvenuto pagamento",//478
										"Impossibile convalidare licenza, le funzionalità a pagamento potrebbero essere presto indisponibili.",//479
										"Non siamo riusciti a convalidare il tuo abbonamento, le funzionalità a pagamento saranno indisponibili."//480
    };

        //German
         deDe_Labels = new string[] {   "ANIMATIONEN",                        //   0
                                        "FORMATIONEN",                       //   1
                                        "Spieler",                           //   2
                                        "Öffne Projekt",                     //   3
                                        "Speichere Projekt",                     //   4
                                        "Speichere Projekt als...",              //   5
                                        "Beenden",                             //   6
                                        "3D Sicht",                          //   7
                                        "Aktiviere Dual-Monitor",              //   8
                                        "Neues Projekt",                      //   9
                                        "Vorheriges Bild",                   //  10
                                        "Nächstes Bild",                       //  11
                                        "1/2x",                             //  12
                                        "Normal",                           //  13
                                        "1.5x",                             //  14
                                        "Spiele Animation",                   //  15
                                        "Stoppe Animation",                   //  16
                                        "OBJEKTE",                            //  17
                                        "VIDEOS",                           //  18
                                        "Datei speichern?",                       //  19
                                        "SEITE",                             //  20
                                        "GEGENÜBERLIEGENDE SEITE",                     //  21
                                        "GAST LINKS",                        //  22
                                        "GAST RECHTS",                       //  23 
                                        "GAST TOR",                        //  24
                                        "HEIM LINKS",                        //  25
                                        "HEIM RECHTS",                       //  26
                                        "HEIM TOR",                        //  27
                                        "KAMERAS",                          //  28
                                        "START-AUFSTELLUNG",              //  29
                                        "BANK",                        //  30
                                        "ÜBERSICHT",                            //  31
                                        "Ok",                               //  32
                                        "Abbruch",                           //  33
                                        "Einstellungen",                         //  34
                                        "Darstellung",                             //  35
                                        "Zeige Spieler-Namen der Heim-Mannschaft",//36
                                        "Zeige Spieler-Namen der Gast-Mannschaft",//37
                                        "Aussehen des Spieler",                //  38
                                        "Einstellungen",                         //  39
                                        "Animtation",                        //  40
                                        "Zeige den Ballpfad während der Animation",//  41 
                                        "Stammspieler",                        //  42
                                        "Name",                             //  43
                                        "Nummer",                              //  44
                                        "1/4x",                             //  45
                                        "2.0x",                             //  46
                                        "Auswechsel",                           //  47 
                                        "Ersetze Spieler \"",            //  48  
                                        "\" durch",                            //  49  
                                        "\"?",                              //  50 
                                        "Auswechselung",                     //  51
                                        "Auf alle Boards anwenden",                //  52
                                        "Ja",                              //  53
                                        "Nein",                              //  54
                                        "Animationen",                      //  55
                                        "Formationen",                   //  56
                                        "Objekte",                            //  57
                                        "Pause",                          //  58
                                        "Fortsetzen",                        //  59
                                        "Lösche Bild",                  //  60
                                        "Immer fragen bevor ein Animations-Bild geöscht wird",          //  61
                                        "Das Animations-Bild unwiderruflich löschen?",   //  62
                                        "Nie wieder fragen",     //  63
                                        "Lösche Bild",                   //  64
                                        "SPIELER",                        //  65
                                        "Vor dem Nutzen der Video-Analyse muss das Projekt gespeichert werden",//  66
                                        "Bildformate(*.JPG;*.JPEG;*.PNG)|*.jpg;*.jpeg;*.png",//  67
                                        "Ungültiges Bildformat",                  //  68
                                        "Heim-Mannschaft",                     //  69
                                        "Gegner",                       //  70
                                        "Farben",                           //  71
                                        "Drucken",                         //  72
                                        "Videos",                       //  73
                                        "Über uns",                          //  74
                                        "Gestreifte",                  //  75
                                        "Initialisiere 3D",                    //  76
                                        "Initialisiere",                         //  77
                                        "Allgemein",                        //  78
                                        "Splitte Aufstellung/Bank",        //  79
                                        "Neue Formation",             //  80
                                        "Neue Animation",                 //  81
                                        "Notizen",                            //  82
                                        "Kommentare",                        //  83
                                        "Formation",                     //  84
                                        "Animation",                      //  85
                                        "Speichere als Bild",            //  86
                                        "Speichere als Video",            //  87
                                        "Ausgabe",                          //  88
                                        "Export",                     //  89
                                        "Export/Druck",               //  90
                                        "Exportiere Board",                //  91
                                        "MP4 Vídeo File|*.mp4",       //  92
                                        "JPG Image|*.jpg|JPEG Image|*.jpeg",//93
                                        "In Arbeit",                        //  94
                                        "Ungültiger Dateiname",           //  95
                                        "Exportiere Bild",               //  96
                                        "Bild gespeichert in:",          //  97
                                        "Bild konnte nicht gespeichert werden",     //  98
                                        "Exportiere Video",               // 99
                                        "Video gespeichert in:",                 // 100
                                        "Video konnte nicht gespeichert werden",          // 101
                                        "Initialisiere",                      // 102
                                        "Abbruch durch Benutzer",                // 103
                                        "Animation muss mehr als ein Animations-Bild haben", // 104
                                        "Lade",                      // 105
                                        "Lade Datei...",                  // 106
                                        "Speichere",                          // 107
                                        "Speichere Datei...",               // 108
                                        "Projekt konnte nicht geöffnet werden",   // 109
                                        "Datei konnte nicht gespeichert werden",      //110
                                        "pej2",                             //111
                                        "Zurück",                           //112
                                        "Lade",                             //113
                                        "Speichere Mannschaft",                  //114
                                        "Gespeicherte Mannschaften:",                 //115
                                        "Speichere/Lade Heim-Mannschaft",//116
                                        "Speichere/Lade Gast-Mannschaft",//117
                                        "Name:",                           //118
                                        "Mannschaft existiert schon. Überschreiben?",  //119
                                        "Mannschafteam \"",                       //120
                                        "\" überschrieben",                    //121
                                        "\" gespeichert",                          //122
                                        "\" geladen",                           //123
                                        "Wollen Sie diese Mannschaft  \"",      //124
                                        "\" als Heim-Mannschaft laden?",           //125 
                                        "\" als Gast-Mannschaft laden?",       //126
                                        "Wollen sie wirklich die Mannschaft löschen \"", //127
                                        "Lösche Mannschaft",                   //128
                                        "Setze es als Standard-Mannschaft",              //129
                                        "Mannschaften",                          //130
                                        "Um weiter zu machen müssen alle Änderungen angewandt werden. Weiter machen?", //131
                                        "Speichere/Lade Mannschaften",              //132
                                        "Spielergrösse:",                           //133
                                        "Klein",                            //134
                                        "Mittel",                            //135
                                        "Gross",                            //136
                                        "Fenstergrösse:",                  //137
                                        "Vollbild",                     //138
                                        "Die neue Bildschirmauflösung wird erst mit dem nächsten Start der Applikation angewendet",//139
                                        "Import Projekt",                 //140
                                        "Import",                         //141
                                        "Boards importiert von",              //142
                                        "Importiere Projekt",            //143
                                        "Lese Formationen....",            //144
                                        "Lese Animationen...",             //145
                                        "Projekt konnte nicht gelesen werden",      //146
                                        "Abbruch durch Benutzer",          //147
                                        "Kopiere Boards...",                //148
                                        "Boards erfolgreich importiert",        //149
                                        "Board konnte nicht importiert werden",    //150
                                        "Kein Boards ausgewählt",          //151
                                        "Ihre Bildschirmauflösung is niedriger als das geforderte Minimum von 1024x720. Einige Elemente werden dadurch nicht korrekt wiedergegeben",//152
                                        "Wende die Änderungen an...",             //153
                                        "© 2010 LorsaLix Corporation. Alle Rechte gesichert. Diese Computer Programm ist geschützt durch Urheber-Recht sowie internationale Abkommen und Verträge. ",//154
                                        "Werkzeuge",	//155
                                        "Ändere Ansicht",//156
                                        "Ein interner Fehler ist aufgetreten und die Applikation wird jetzt beendet.",//157
                                        "Aktiviere/Deaktiviere Löscher",//158
                                        "Lösche alle Striche",//159
                                        "Zeichne Linie",//160
                                        "Zeichne Pfeil",//161
                                        "English",//162
                                        "Portuguese",//163
                                        "Die Sprachänderung wird erst zum nächsten Start von SolneVan wirksam.",//164
                                        "Language:",		//165
                                        "Rückgängig letzte Aktion",		//166
                                        "Wiederhole letzte Aktion",		//167
                                        "Grösse",		//168
                                        "Wiederherstellen der Stiftfarben",//169
                                        "Stiftfarben wiederhergstellt",//170
                                        "Kopiere Board",//171
                                        "Lösche Board?",//172
                                        "Kopiere Formation der Heim-Mannschaft in das aktuelle Board",//173
                                        "Kopiere Formation der Gast-Mannschaft in das aktuelle Board",//174
                                        "Kopiere Tinte in das aktuelle Board",//175
                                        "Video Analyse",
                                        "Position",
                                        "Torwart",
                                        "Innenverteidigung",
                                        "Aussenverteidigung",
                                        "Defensives Mittelfeld",
                                        "Offensives Mittelfeld",
                                        "Sturm",
                                        "Torwart",
                                        "Aussen",
                                        "Halb",
                                        "Rückraum",
                                        "Kreis",
                                        "Guard",
                                        "Sturm",
                                        "Center",
                                        "Torwart",
                                        "Verteidigung (Fixo)",
                                        "Flügel (Ala)",
                                        "Sturm (Pivot)",
                                        "Torwart",
                                        "Verteidiger",
                                        "Sturm",
                                        "3D Einstellungen",
                                        "Performanz",
                                        "Perf.",
                                        "Qualität",
                                        "Lizenziert an:",
                                        "Ablauf-Datum:",
                                        "Ändere Logo",
                                        "Horizontal",
                                        "Vertikal",
                                        "Diagonal",
                                        "Ihre SolneVan Lizenz ist abgelaufen. Wollen sie diese wieder re-aktivieren?",
                                        "Diese Kopie von SolneVan ist nicht aktiviert. Wollen sie diese aktiveren?",
                                        "Ihrer SolneVan Lizenz wird bald ablaufen. Wollen sie diese erneuern?",
                                        "Es ist eine neuere Version von SolneVan verfügbar. Wollen sie auf diese updaten?",
                                        "Ein Fehler im Video Analyse Tool ist aufgetreten und die Applikation muss jetzt beendet werden.",
                                        "SolneVan - Demo Version\r\n\r\nDetails auf:\r\n\r\n www.solnevan.example",
                                        "(Demo Version) Maximale Zahl an speicherbaren Mannschaften erreicht",
                                        "Ihre Test-Phase ist abgelaufen. Möchten sie unsere Webseite besuchen?",//216
                                        "Prop Loosehead",
                                        "Hooker",
                                        "Prop Tighthead",
                                        "Second Row",
                                        "Flanger",
                                        "Number 8",
                                        "Scrum Half",
                                        "Fly Half",
                                        "Wing",
                                        "Inside Centre",
                                        "Outside Centre",
                                        "Wing",
                                        "Fullback",
                                        "Gestrichelte Linie",
                                        "https://www.youtube.com/playlist?list=PLB7wsq__KE4iLbs9OezX5t7yZeYku3Q7J",
                                        "Export nach Facebook gescheitert",//232
                                        "Nachricht erfolgreich bei Facebook eingestellt",//233
                                        "Exportiere...",
                                        "Bildbeschriftung:",
                                        "Kein Email-Konto verfügbar",//236
                                        "Bild erfolgreich gespeichert",//237
                                        "Kein Objekte ausgewählt.",//238
                                        "Wollen sie wirklich die ausgewählte Datei löschen?",//239
                                        "Alle Ändeurngen gehen verloren. Wollen sie diese sichern?",//240
                                        "Alle Ändeurngen gehen verloren. Wollen sie diese sichern bevor sie ein neues Projekt erzeugen?",//241
                                        "Lade...",//242
                                        "Speichere...",//243
                                        "Erstelle Projekt...",//244
                                        "Wollen sie wirklich alle Tinten-Schriften auf dem Board entfernen?",//245
                                        "Öffne Datei", //246
                                        "Speichere als",//247
                                        "Start-Aufstellung",//248,
                                        "Bank",//249
                                        "Flach", //250 
                                        "Vertikal gestreift",//251
                                        "Horizontal gestreift",//252
                                        "Diagonal gestreift", //253
                                        "Mannschaft existiert schon. Überschreiben?",//254
                                        "Mannschaft erfolgreich gespeichert.",//255
                                        "Datei umbenennen:",//256
                                        "RBG-Werte müssen zwischen 0 und 255 liegen",//257
                                        "Mach ein Foto",//258
                                        "Wähle ein Bild",//259
                                        "Gespeicherte",//260
                                        "Einstellungen",//261
                                        "Aussehen der Heim-Mannschaft",//262
                                        "Aussehen der Gast-Mannschaft",//263
                                        "Spieler/Objekt-Grösse",//264
                                        "Name + Nummer",//265
                                        "Name",//266
                                        "Nummer",//267
                                        "Nichts", //268
                                        "Datei existiert schon. Überschreiben?",//269
                                        "Nicht verfügbar in der Lite Version. Wollen sie auf SolneVan's GooglePlay Seite wechseln?",//270
                                        "In der Lite Version ist ein Export nur nach Facebook und als Bild möglich.",//271
                                        "http://lorsalix.example/solnevan/redirect_android_full.html",//272
                                        "Bitte warten...",//273
                                        "Alle Änderungen gehen verloren. Wollen sie diese vor dem verlassen noch speichern?",//274
                                        "Wollen sie das Programm wirklich beenden?",//275
                                        "Wollen sie das Board wirklich löschen?",//276
                                        "Ungültige Applikations-Lizenz.",//277
                                        "Die Lite-Version ist auf 3 gespeicherte Mannschaften limitiert. Wollen sie auf SolneVan's Pro GooglePlay Seite wechseln?",//278
                                        "Gefällt ihnen SolneVan?",//279
                                        "Wenn ja, dann bewerten sie doch bitten dessen Support und Entwicklung!",//280
                                        "Die Lite-Version ist auf 3 Boards pro Projekt limitiert. Wollen sie auf SolneVan's Pro GooglePlay Seite wechseln?",//281
                                        "Wollen sie wirklich dieses Animations-Bild löschen?",//282
                                        "Bild:",//283
                                        "Die Lite-Version ist auf 3 Bilder pro Animation limitiert. Wollen sie auf SolneVan's Pro GooglePlay Seite wechseln?",//284
                                        "Die Lite-Version ist auf ein Projekt limitiert. Wollen sie auf SolneVan's Pro GooglePlay Seite wechseln?",//285
                                        "Gefehlt, um Zeichentrickfilm als Video zu exportieren",//286
                                        "Zur Kamerarolle erfolgreich exportierter Zeichentrickfilm",//287
                                        "Neu Merkmal",//288
                                        "JETZT FREI - Exportzeichentrickfilm als Video zu: Kamerarolle, E-Mail und facebook",//289
                                        "Gefehlt, um in - app Eigenschaft zu kaufen",
                                        "Eigenschaft erfolgreich gekauft",//291
                                        "Stellen Sie Käufe wieder her",//292
                                        "Käufe erfolgreich wieder hergestellt",//293
                                        "Gefehlt, um Käufe wieder herzustellen",
                                        "Bild",//295
                                        "vertikaler Streifen ",//296
                                        " horizontaler Streifen",
                                        "Zwei horizontaler Streifen",//298
                                        "Dopple W",//299
                                        "Kleine vertikaler Streifen",
                                        "Vertikaler Kluft",//301
                                        "Horizontaler Kluft",
                                        "Zwei-farbig horizontaler Streifen",// 303
                                        "Kreuz",
                                        "Einzige V",
                                        "Dopple V",
                                        "Mehr", //307
                                        "JETZT FREI - Neue Hemdstile",
                                        "Schreiben Sie sich jetzt auf solnevan.example ein und bekommen Sie Freien Zugang neuen Eigenschaften (einschließlich mehr Hemdstile), Mannschaften und Vorstände in SolneVan. Man braucht nur die 10er Jahre oder weniger.",
                                        "Register oder Klotz darin:", //310 
                                        "Ungültige E-Mail oder Kennwörter passen nicht zusammen",
                                        "Gefehlt, um zum Server in Verbindung zu stehen",
                                        "Benutzer hat sich erfolgreich eingeschrieben",//313
                                        "Email:",//314
                                        "Passwort:",//315
                                        "bestätigen:",//316
                                        "BasicFormations.pej2",
                                        "Zeigen Sie Spieler(Heimmannschaft) Pfad während des Zeichentrickfilms",//318
                                        "Zeigen Sie Spieler(Gastmannschaft) Pfad während des Zeichentrickfilms",//319
										"Animation mit gekrümmte Pfade, Dateivereinigung und basic formations", //320
										"Animation Boards", 							//321
										"Statisch Boards", 							//322
										"Board umbenennen", 							//323
										"3D Tutorium", //324
                                        "Zoom Out", //325
                                        "Zoom In", //326
                                        "Rotieren", //327
                                        "Lenken", //328
                                        "Wir werden bald SolneVan mit Solnevan.example-Rechnungen integrieren. Nehmen Sie bitte gerade 1s von Ihrer Zeit, um sich einzuschreiben, oder Anmeldung. Sie werden Zugang zu mehreren neuen Eigenschaften gewinnen. Danke!", //329
                                        "SolneVan Konto", //330
                                        "Auf der Androidenversion nicht unterstützte Eigenschaft", //331
                                        "Die komplette Mannschaft wiedereinstellen?", //332
                                        "Auf dieser iOS Version nicht unterstützte Eigenschaft", //333
                                        "Auf Mac nicht unterstützte Eigenschaft", //334
                                        "Setter", //335
                                        "Outside Hitter", //336
                                        "Mittel Blocker", //337
                                        "Gegen", //338
                                        "Libero", //339
                                        "Notizen ", //340
                                        "Image hat erfolgreich gespart", //341
                                        "Folders", //342
                                        "Projekte", //343
                                        "Alle", //344
                                        "Folder umbenennen", //345
                                        "Name besteht bereits", //346
                                        "Invalide Folder Name", //347
                                        "Projekt überschreiben ?", //348
                                        "Folder schaffen", //349
                                        "Sind Sie überzeugt, dass Sie die ausgewählte Mappe löschen wollen?", //350
                                        "Sie können diese Mappe nicht löschen", //351
                                        "Kein Folder ausgewählt", //352
                                        "Kein Projekt ausgewählt", //353
                                        "You cannot rename this folder", //354
                                        "Offen", //355
                                        "Speichern", //356
                                        "Neues Folder", //357
                                        "Neues Projekt", //358
                                        "Offenes Projekt", //359
                                        "Speichern ", //360
                                        "Speichern unter", //361
                                        "Aufbau", //362
                                        "Hilfen", //363
                                        "Export", //364
                                        "Die Bande", //365
                                        "Feld", //366
                                        "3D", //367
                                        "Menu", //368
                                        "Tools", //369
                                        "Bearbeiten", //370
                                        "Animation", //371
                                        "Kontrollen", //372
                                        "Linie", //373
                                        "Frei", //374
                                        "Einzelheiten", //375
                                        "Radiergummi", //376
                                        "Löschen Sie alle", //377
                                        "Notizen", //378
                                        "Löschung", //379
                                        "Geschwindigkeit", //380
                                        "Kamera", //381
                                        "Skala", //382
                                        "Ausgang", //383
                                        "Mannschaft einstellungen", //384
                                        "Spieler hinzufügen", //385
                                        "Ja", //386
                                        "Nein", //387
                                        "Mannschaften", //388
                                        "Text", //389
                                        "Dies ist eine statische Board. Möchten Sie es in ein Animation Board zu konvertieren?", //390
                                        "Invalide Folder Name, bitte versuche es erneut", //391
                                        "Folgen", //392
                                        "Zoom", //393
                                        "Linien", //394
                                        "Schwarz-Weiß-Bereich", //395
                                        "Export", //396
                                        "Image", //397
                                        "Video", //398
                                        "Dokument", //399
                                        "Alter", //400
                                        "Gewicht", //401
                                        "Höhe", //402
                                        "Foto", //403
                                        "Fortgeschrittener Modus", //404
                                        "Mannschaft", //405
                                        "Mannshaft", //406
                                        "Dokument Exportieren", //407
                                        "Mannschaften erfolgreich importiert", //408
                                        "Mannschaften konnte nicht importiert werden", //409
                                        "Mannschaften erfolgreich exportiert", //410
                                        "Mannschaften konnte nicht exportiert werden", //411
                                        "Einfuhr", //412
                                        "Projekt", //413
                                        "Teilen", //414
                                        "Dokument teilen", //415
                                        "Kreis", //416
                                        "Rechteck", //417
                                        "Leibchen", //418
                                        "VelroTra Projekte", //419
                                        "Nur heruntergeladen", //420
                                        "Suchen", //421
                                        "Herunterladen", //422
                                        "Letzte Woche", //423
                                        "Im vergangenen Monat", //424
                                        "Jedes Datum", //425
                                        "Datum", //426
                                        "Anzahl der boards", //427
                                        "Hochformat", //428
                                        "Spieler", //429
                                        "Flaeche", //430
                                        "Intensitaet", //431
                                        "Dauer", //432
                                        "Ruhe", //433
                                        "Wiederholungen", //434
                                        "Fortgeschritten", //435
                                        "Kategorie", //436
                                        "Logo", //437
                                        "Favorit", //438
                                        "Teamname",//439
                                        "Auswahl der boards", //440
                                        "Diese Version von SolneVan ist aktuell nicht für die SolneVan Projektdateien ausgelegt. Möchten Sie es als Standardversion einstellen?",//441
                                        "Verbindungen", // 442
                                        "Verbinder", // 443
                                        "Farbe", // 444
                                        "Sichtbar", // 445
                                        "Effekte", // 446
                                        "Spur", // 447
                                        "Animierter torwart", // 448
                                        "Hinzufügen", // 449 
									    "AUSFARGATËNHUGEN", // 450
									    "Posen",// 451
                                        "Wählen Sie Pose", // 452
                                        //Account+IAP
                                        "Meine konto", //453
                                        "Kontentyp",//454
                                        "Ablaufdatum",//455
                                        "Handlungen",//456
                                        "Beiträge zahlen",//457
                                        "Erneuern",//458
                                        "Verbessern",//459
                                        "Einlösen Promocode",//460
                                        "Anmelden promocode",//461
                                        "Verpflichten",//462
                                        "Verpflichten Sie sich bitte, um einzulösen",//463
                                        "pro Jahr",//464
                                        "Unnachgeprüft",//465
                                        "Pro Lizenz",//466
                                        "Jahr-Abonnement",//467
                                        "Frei",//468
                                        "Beiträge zahlen.",//469
                                        "Schließt SolneVan bezahlt für Eigenschaften bis letzte Version ein. Neue Eigenschaften und Unterstützung werden nicht eingeschlossen. Zu einem kleinen Preis, befördern Sie zum Abonnement und bekommen Sie ganzen SolneVan unveränderliche Aktualisierungen und Unterstützung.",//470
                                        "Alle Solnevan eigenschaften einschließen, unveränderliche Aktualisierungen und hilfeleistung.",//471
                                        "Beschränkte Eigenschaften, Lagerung und Aktienoptionen.",//472
                                        "Invalide promocode",//473
                                        "Gefehlt, um mit dem server in Verbindung zu stehen",//474
                                        "Gefehlt, um mit dem Apple Server in Verbindung zu stehen",//475
                                        "Gefehlt, um Kauf anzufangen",//476
                                        "Abonnement ist abgelaufen, bezahlt für Eigenschaften wird abgedreht",//477
                                        "Abonnement ist abgelaufen, überprüfen Sie bitte Ihre Internetkonnektivität und Zahlung, um es verfügbar zu halten",//478
                                        "Gefehlt, um Lizenz, bezahlt für Eigenschaften gültig zu machen, kann bald abgedreht werden",//479
                                        "Ihr Abonnement konnte nicht gültig gemacht werden; bezahlte Eigenschaften werden abgedreht"//480
     };

       //  ES
         esEs_Labels = new string[] {    "ANIMACIONES",                        //   0
                                        "ALINEACIONES",                       //   1
                                        "Jugador",                           //   2
                                        "Abrir el proyecto",                     //   3
                                        "Guardar el proyecto",                     //   4
                                        "Guardar el proyecto como...",              //   5
                                        "Salida",                             //   6
                                        "Vista 3D",                          //   7
                                        "Activar Dos Monitores",              //   8
                                        "Primer Cuadro",                      //   9
                                        "Cuadro Anterior ",                   //  10
                                        "Próximo Cuadro ",                       //  11
                                        "1/2x",                             //  12
                                        "Normal",                           //  13
                                        "1.5x",                             //  14
                                        "Correr Animación ",                   //  15
                                        "Detener Animación ",                   //  16
                                        "ARTÍCULOS ",                            //  17
                                        "VIDEOS",                           //  18
                                        "¿Guardar Archivo?",                       //  19
                                        "LADO",                             //  20
                                        "LADO REVERSO",                     //  21
                                        "OPONENTE IZQ",                        //  22
                                        "OPONENTE DERECHA",                       //  23 
                                        "MARCO DE OPONENTE",                        //  24
                                        "EQU. CASA IZQ",                        //  25
                                        "EQU. CASA DERECHA",                       //  26
                                        "EQU. CASA MARCO",                        //  27
                                        "CAMARAS",                          //  28
                                        "ALINEACIÓN INICIAL ",              //  29
                                        "BANCA",                 //  30
                                        "AÉREO",                            //  31
                                        "Listo ",                               //  32
                                        "Cancelar ",                           //  33
                                        "Ajustes",                         //  34
                                        "Visual",                             //  35
                                        "Demuestre los nombres de los jugadores del equipo de casa",//36
                                        "Demuestre los nombres de los jugadores del equipo oponente",//37
                                        "Apariencia del Jugador",                //  38
                                        "Ajustes",                         //  39
                                        "Animacion",                        //  40
                                        "Mostrar la trayectoria de la pelota en la animación",//  41 
                                        "Titular",                        //  42
                                        "Nombre",                             //  43
                                        "Numero",                              //  44
                                        "1/4x",                             //  45
                                        "2.0x",                             //  46
                                        "Cambio",                           //  47 
                                        "Jugador de Cambio",            //  48  
                                        "\" por",                            //  49  
                                        "\"?",                              //  50 
                                        "Cambio",                     //  51
                                        "Aplica a todas las tablas",                //  52
                                        "Si",                              //  53
                                        "No",                              //  54
                                        "Animaciones",                      //  55
                                        "Alineaciones",                   //  56
                                        "artículos",                            //  57
                                        "Pausa",                          //  58
                                        "Reanudar",                        //  59
                                        "Borrar Cuadro",                  //  60
                                        "Siempre pregunte antes de eliminar cuadro de animación",          //  61
                                        "Eliminar permanentemente cuadro de animación?",   //  62
                                        "Nunca vuelva a preguntar",     //  63
                                        "Borrar Cuadro",                   //  64
                                        "JUGADORES",                        //  65
                                        "Antes de utilizar el análisis de vídeo, necesita guardar su proyecto",//  66
                                        "Image Files(*.JPG;*.JPEG;*.PNG)|*.jpg;*.jpeg;*.png",//  67
                                        "imagen inválida",                  //  68
                                        "Equipo de Casa",                     //  69
                                        "Oponente",                       //  70
                                        "Colores",                           //  71
                                        "imprimir",                         //  72
                                        "Videos",                       //  73
                                        "Sobre nosotros",                          //  74
                                        "Rayado",                  //  75
                                        "Iniciando 3D",                    //  76
                                        "Iniciando",                         //  77
                                        "General",                        //  78
                                        "Divida alineación titular/banca",        //  79
                                        "Nueva Alineación",             //  80
                                        "Nueva Animacion",                 //  81
                                        "Notas",                            //  82
                                        "Comentarios",                        //  83
                                        "Formación",                     //  84
                                        "Animación",                      //  85
                                        "Guardar como Imagen",            //  86
                                        "Guardar como Video",            //  87
                                        "Salida",                          //  88
                                        "Exportar",                     //  89
                                        "Exportar/imprimir",               //  90
                                        "Exportor Tabla",                //  91
                                        "MP4 Vídeo File|*.mp4",       //  92
                                        "JPG Imagen|*.jpg|JPEG Imagen|*.jpeg",//93
                                        "Trabajando",                        //  94
                                        "Nombre de archivo inválido",           //  95
                                        "Exportando imagen",               //  96
                                        "imagen guardado en :",          //  97
                                        "Error al guardar imagen",     //  98
                                        "Exportando Video",               // 99
                                        "Video guardado en: ",                 // 100
                                        "No se pudo generar vídeo",          // 101
                                        "Inicialización",                      // 102
                                        "Usuario Cancelado ",                // 103
                                        "Animación debe tener más de un cuadro", // 104
                                        "Cargando",                      // 105
                                        "Cargando archivo...",                  // 106
                                        "Guardando",                          // 107
                                        "Guardando Archivo...",               // 108
                                        "Error al abrir el proyecto",   // 109
                                        "Error al guardar el archivo",      //110
                                        "pej2",                             //111
                                        "Volver",                           //112
                                        "Cargar",                             //113
                                        "Guardar Equipo",                  //114
                                        "Guardar Equipos:",                 //115
                                        "Guradar/Cargar Equipo de Casa",//116
                                        "Guardar/Cargar Oponente",//117
                                        "Nombre: ",                           //118
                                        "Equipo ya existe. Sobrescribir?",  //119
                                        "Equipo \"",                       //120
                                        "\" sobreescrito",                    //121
                                        "\" guardado",                          //122
                                        "\" cargado",                           //123
                                        " \" ¿Quieres cargar el equipo?",      //124
                                        "\" como equipo local?",           //125 
                                        "\" como oponente ?",       //126
                                        "Estas seguro que quieres borrarlo \"", //127
                                        "Borrar equipo",                   //128
                                        "Establecer como equipo predeterminado",              //129
                                        "Equipos",                          //130
                                        "Para continuar todos los cambios se deben aplicar . Continuar ?", //131
                                        "Guardar/Cargar Equipo",              //132
                                        "Tamaño del jugador:",                           //133
                                        "Chico",                            //134
                                        "Mediano",                            //135
                                        "Grande",                            //136
                                        "Resolución de Ventana:",                  //137
                                        "Pantalla completa",                     //138
                                        "La nueva resolución de la ventana sólo se aplicará la próxima vez que se inicia la aplicación",//139
                                        "Importar proyecto",                 //140
                                        "Importar",                         //141
                                        "Cuadros Importado de",               //142
                                        "Importando el proyecto",             //143
                                        "Leyendo Formaciones ...",            //144
                                        "Leyendo Animaciones ...",             //145
                                        "Error al leer Proyecto",      //146
                                        "Cancelado por el usuario",          //147
                                        "Copiando de Cuadros ...",                //148
                                        "Cuadros exitosamente importados",        //149
                                        "Error al importar el Cuadro",    //150
                                        "Sin Cuadro seleccionado",          //151
                                        "Su resolución actual del monitor es inferior al requisito mínimo de la aplicación de 1024x720 . Algunos elementos no aparezran correctamente",//152
                                        "Aplicando Cambios",             //153
                                        "© 2010 LorsaLix Corporation. Reservados todos los derechos. Este programa está protegido por la ley de derechos de autor y los tratados internationales.",//154
                                        "Heramientas",//155
                                        "Cambiar Campo de visión",//156
                                        "Error interno ocurrio y la aplicación terminara",//157
                                        "Activar / Desactivar el Borrador",//158
                                        "Borrar todos las señales",//159
                                        "Dibujar linea",//160
                                        "Dibujar flecha",//161
                                        "Inglés",//162
                                        "portugués",//163
                                        "El cambio de idioma tendrá efecto la próxima ejecución  de SolneVan .",//164
                                        "Idioma:",		//165
                                        "Deshacer",		//166
                                        "Rehacer",		//167
                                        "tamaño",		//168
                                        "Restaurar colores de pluma",//169
                                        "Colores de pluma restaurados",//170
                                        "Copea Cuadro",//171
                                        "Eliminar Cuadro ?",//172
                                        "Copea Formación de equipo casa al cuadro actual.",//173
                                        "Copea Formación  de equipo opp. al cuadro actual.",//174
                                        "Copiea la tinta al cuadro acutal.",//175
                                        "Análisis de vídeo",
                                        "Posición",
                                        "Portero",
                                        "Defensa central",
                                        "Lateral",
                                        "Centrocampista Def",
                                        "Centrocampista Att.",
                                        "Delantero",
                                        "Protero",
                                        "Lejos",
                                        "Medio",
                                        "Centro",
                                        "Pivot",
                                        "Guardia",
                                        "Delantero",
                                        "Central",
                                        "Portero",
                                        "Defensa",
                                        "Mediocampista",
                                        "Delantero",
                                        "Portero",
                                        "Defensa",
                                        "Delantero",
                                        "Ajustes 3D",
                                        "Capacidad",
                                        "Cap.",
                                        "Calidad",
                                        "Licencia para:",
                                        "Fecha de caducidad:",
                                        "Cambiar Logo",
                                        "Horizontal",
                                        "Vertical",
                                        "Diagonal",
                                        "Su licencia SolneVan ha expirado. ¿Quieres volver a activarlo ?",
                                        "Esta copia de SolneVan no está activado. ¿Quieres activarlo ?",
                                        "Su licencia SolneVan está a punto de expirar. ¿Quieres renovarlo ?",
                                        "Hay una nueva versión de SolneVan disponible. ¿Quiere actualizarla ?",
                                        "Se ha producido un error en la herramienta de análisis de vídeo y tiene que ser cerrado",
                                        "SolneVan - Demo Version Mas detalles: ",
                                        "(Version Demo ) El número máximo de equipos almacenados",
                                        "Su período de prueba ha caducado. ¿Quieres visitar nuestro Sitio ?",
                                        "Prop Loosehead",
                                        "Hooker",
                                        "Prop Tighthead",
                                        "Second Row",
                                        "Flanger",
                                        "Number 8",
                                        "Scrum Half",
                                        "Fly Half",
                                        "Wing",
                                        "Inside Centre",
                                        "Outside Centre",
                                        "Wing",
                                        "Fullback",
                                        "Dashed",
                                        "https://www.youtube.com/playlist?list=PLB7wsq__KE4iLbs9OezX5t7yZeYku3Q7J",
                                        "Error al exportar a Facebook",//232
                                        "Mensaje publicado exitosamente en Facebook",//233
                                        "Exportadondo...",
                                        "Descripción:",
                                        "No hay cuenta de correo electrónico disponible",//236
                                        "Imagen guardado correctamente",//237
                                        "Ningún elemento seleccionado .",//238
                                        "¿Seguro que quieres eliminar el archivo seleccionado ?",//239
                                        "Se perderán todos los cambios. ¿Quieres salvarlos?",//240
                                        "Se perderán todos los cambios. ¿Quieres salvarlos antes de crear un nuevo proyecto?",//241
                                        "Cargando ...",//242
                                        "Guardando...",//243
                                        "Creando proyecto ...",//244
                                        "¿Seguro que desea eliminar toda la tinta de el cuadro ?",//245
                                        "Abriri Archivo ", //246
                                        "Guardar como",//247
                                        "alineación titular",//248,
                                        "Banca",//249
                                        "Sencillo", //250 
                                        "Franjas Verticales",//251
                                        "Franjas Horizontales",//252
                                        "Franhas Diagonales", //253
                                        "Equipo ya existe. ¿Guardar Sobre?",//254
                                        "Equipo guardaro con exito",//255
                                        "Renombrar archivo:",//256
                                        "Los valores R , G , B  debe estar entre 0 y 255",//257
                                        "Tomar foto",//258
                                        "Elige la imagen",//259
                                        "Equipos almacenados",//260
                                        "Ajustes",//261
                                        "Aspecto de el equipo local",//262
                                        "Aspecto de el equipo visitante",//263
                                        "Jugadores / artículos tamaño",//264
                                        "Nombre + Número",//265
                                        "Nombre",//266
                                        "Número",//267
                                        "Ninguno", //268
                                        "El archivo ya existe. ¿Gruardar sobre?",//269
                                        "No disponible en versión Lite . ¿Le gustaría ir a la página de SolneVan en GooglePlay ?",//270
                                        "En la versión Lite sólo es posible exportar a Facebook o Imagen.",//271
                                        "http://lorsalix.example/solnevan/redirect_android_full.html",//272
                                        "Espera...",//273
                                        "Se perderán todos los cambios. ¿Quieres salvarlos antes de salir?",//274
                                        "¿Seguro que quieres salir?",//275
                                        "¿Seguro que quieres borrar este cuadro?",//276
                                        "Licencia de la aplicación no válida .",//277
                                        "Versión Lite está limitada a 3 equipos almacenados. ¿Le gustaría ir a la página de SolneVan Pro en GooglePlay ?",//278
                                        "Disfrutando SolneVan ?",//279
                                        "Si es así , por favor dale evualacion para apoyar su desarrollo !",//280
                                        "Versión Lite está limitada a 3 cuadros por proyecto. ¿Le gustaría ir a la página de SolneVan Pro en GooglePlay ?",//281
                                        "¿Seguro que quieres borrar este marco de la animación ?",//282
                                        "Marco:",//283
                                        "Versión Lite está limitada a 3 marcos por animación. ¿Le gustaría ir a la página de SolneVan Pro en GooglePlay ?",//284
                                        "Versión Lite está limitada a un solo proyecto. ¿Le gustaría ir a la página de SolneVan Pro en GooglePlay",//285
                                        "Error al exportar la animación como vídeo",//286
                                        "Animación exitosamente exportados al rollo de la cámara",//287
                                        "Nueva caracteristica",//288
                                        "AHORA GRATIS -  Exportar animación como vídeo a: Cámara de rollo, correo electrónico",//289
                                        "No se ha podido adquirir característica in-app",
                                        "Característica se compró con éxito",//291
                                        "Restaurar compras",//292
                                        "Las compras restaurados con éxito",//293
                                        "Error al restaurar las compras",
                                        "Foto",//295
                                        "Franja vertical Centrado",//296
                                        "Franja horizontal Centrado",
                                        "Dos franjas horizontales",//298
                                        "doble W",//299
                                        "Franjas verticales Pequeñas",
                                        "División Vertical",//301
                                        "División Horizontal",
                                        "Dos colores franjass horizontales",// 303
                                        "Cruz",
                                        "V Singular",
                                        "V Doble",
                                        "Mas", //307
                                        "AHORA GRATIS - Nuevos estilos de camisa",
                                        "Regístrese ahora en solnevan.example y obtener libre acceso a nuevas características (incluyendo más estilos de la camisa ) equipos y cuadros en SolneVan . Sólo se tarda 10 segundos o menos.",
                                        "Regístrate o Identifícate :", //310 
                                        "Correo inválido o contraseña no coincide",
                                        "Error al conectar con el servidor",
                                        "Usuario registrado exitosamente",//313
                                        "Correo electronico",//314
                                        "Contraseña:",//315
                                        "Confrimar.:",//316
                                        "BasicFormations.pej2",
                                        "Mostrar la ruta del judador (equipo local) durante la animación",//318
                                        "Mostrar la ruta del judador (equipo visitante  durante la animación",//319
										"Animación con trayectorias, asociación de archivos y formaciones básicas", //320
										"Cuadros animados", 							//321
										"Cuadros estaticos ", 							//322
										"Renombrar Cuadro", 							//323
										"Tutorial de 3D", //324
                                        "Zoom in", //325
                                        "Zoom out", //326
                                        "Girar", //327
                                        "Navegar", //328
                                        "Pronto  integraremos SolneVan con cuentas de solnevan.example . Por favor , tome 1 segundo de su tiempo para registrarse o autorizarse. Usted tendrá acceso a varias características nuevas . ¡Gracias!", //329
                                        "Cuenta SolneVan", //330
                                        "Característica no se admite en la versión Android", //331
                                        "Vuelva a Reposicionar todo el equipo ?", //332
                                        "Característica no se admite en esta versión de iOS", //333
                                        "Característica no se admite en Mac", //334
                                        "Setter", //335
                                        "Outside Hitter", //336
                                        "Middle Blocker", //337
                                        "Opposite", //338
                                        "Libero", //339
                                        "Notes", //340
                                        "Imagen guardado correctamente", //341
                                        "Carpeta", //342
                                        "Proyectos", //343
                                        "Todo los proyectos", //344
                                        "Renombrar carpeta", //345
                                        "Ya existe el Nombre", //346
                                        "Nombre de la carpeta no válida", //347
                                        "Sobreguardar el Proyecto?", //348
                                        "Crear Carpeta", //349
                                        "¿Seguro que quieres eliminar la carpeta seleccionada ?", //350
                                        "No se puede eliminar esta carpeta", //351
                                        "Ninguna carpeta seleccionada", //352
                                        "Ningun Proyecto seleccionado", //353
                                        "No se puede cambiar el nombre de esta carpeta", //354
                                        "Abrir", //355
                                        "Guardar", //356
                                        "Nueva Carpeta", //357
                                        "Nuevo Proyecto", //358
                                        "Abrir Proyecto", //359
                                        "Guardar", //360
                                        "Guardar como", //361
                                        "Ajustes", //362
                                        "Ayuda", //363
                                        "Exportar ", //364
                                        "Cuadros", //365
                                        "Campo", //366
                                        "3D", //367
                                        "Menu", //368
                                        "Herramientas ", //369
                                        "Editar", //370
                                        "Animación", //371
                                        "Controles", //372
                                        "Línea", //373
                                        "Dibujar libre", //374
                                        "Artículos", //375
                                        "Borrador", //376
                                        "Borrar todo", //377
                                        "Notas", //378
                                        "Borrar", //379
                                        "Velocidad", //380
                                        "Cámara", //381
                                        "Scale", //382
                                        "Salida", //383
                                        "Configuración del equipo", //384
                                        "Añadir jugador", //385
                                        "Sí", //386
                                        "No", //387
                                        "Plantilla", //388
                                        "Texto", //389
                                        "Esto es un quadro estático. Qué desea convertirlo en un quadro animado?", //390
                                        "Nombre de la carpeta no válida, por favor, inténtelo de nuevo", //391
                                        "Seguir", //392
                                        "Enfocar", //393
                                        "Líneas", //394
                                        "Campo blanco y negro", //395
                                        "Exportar", //396
                                        "Imagen", 	//397
                                        "Vídeo", //398
                                        "Documento", //399
                                        "Años", //400
                                        "Peso", //401
                                        "Altura", //402
                                        "Foto", //403
                                        "Modo Avanzado", //404
                                        "Equipo", //405
                                        "Equipo", //406
                                        "Exportación de Documentos", //407
                                        "Equipos importados con éxito", //408
                                        "Error al importar equipos", //409
                                        "Equipos exportados con éxito", //410
                                        "Error al exportar equipos", //411
                                        "Importando", //412
                                        "Proyecto", //413
                                        "Compartir", //414
                                        "Compartir documento", //415
                                        "Circulo", //416
                                        "Rectángulo", //417
                                        "Peto", //418
                                        "Proyectos VelroTra", //419
                                        "Sólo descargados", //420
                                        "Buscar", //421
                                        "Descargar", //422
                                        "Semana pasada", //423
                                        "Mes pasado", //424
                                        "Cualquier fecha", //425
                                        "Fecha", //426
                                        "Número de tablillas",  //427
                                        "Vertical", //428
                                        "Jugadores", //429
                                        "Espacio", //430
                                        "Intensidad", //431
                                        "Duración", //432
                                        "Descanso", //433
                                        "Repeticiones", //434
                                        "Avanzado", //435
                                        "Categoría", //436
                                        "Logo", //437
                                        "Favorito", //438
                                        "Nombre del equipo:", //439
                                        "Selección de tablas", //440
                                        "Esta versión de SolneVan actualmente no está asociado con los archivos de proyecto SolneVan . ¿Le gustaría configurarlo como versión base?",//441
                                        "Conexiones", // 442
                                        "Conectores", // 443
                                        "Color", // 444
                                        "Visible", // 445
                                        "Efectos", // 446
                                        "Trayectoria", // 447
                                        "Animar guardameta", // 448
                                        "Añadir", // 449 
									    "Resaltos", // 450
									    "Poses",// 451
                                        "Selecciona pose", // 452
                                        //Account
                                        "Mi cuenta",//453
                                        "Tipo de cuenta",//454
        								"Fecha de expiración",//455
        								"Acciones",//456
        								"Suscribir",//457
        								"Renovar",//458
        								"Actualizar",//459
										"Redimir código de promoción",//460
										"Introduzca el código de promoción",//461
										"Regístrate",//462
										"Por favor, regístrate para redimir",//463
										"por año",//464
										"No confirmado",//465
										"Licencia Pro",//466
										"Suscripción anual",//467
										"Libre",//468
										"Regístrate.",//469
										"Incluye SolneVan solo la última versión. Nuevas características y apoyo no están incluidos. Por un pequeño precio, puedo actualizar a la suscripción y obtener todas las actualizaciones y apoyo constantes.",//470
										"Incluye todas las funciones de SolneVan, actualizaciones constantes y apoyo.",//471
										"Funciones limitadas, almacenamiento y opción de compartir.",//472
										"Código de promoción no válido",//473
										"Error al conectar con el servidor",//474
										"Error al conectar con el servidor de Apple",//475
										"Error a Iniciar la Compra",//476
										"La suscripción ha expirado, las funciones de la versión completa se apagarán",//477
										"Suscripción ha expirado, por favor verificar su conectividad a Internet y su pago para mantenerlo disponible",//478
										"No se pudo validar la licencia, las funciones de la versión completa podrán ser apagados en cuanto antes",//479
										"La suscripción no pudo ser validada, las funciones de la versión completa serán desactivados"//480
     };

        //EN-US as default, but tries to get the dispositive language
        switch (Application.systemLanguage)
        {
            // SystemLanguage has a single Portuguese value, so devices set to either Brazilian or
            // European Portuguese land on the Brazilian table here; the Portuguese (Pt) table is
            // reached only through an explicit ChangeLanguage call.
            case SystemLanguage.Portuguese:
                // Hands over id 1 with the default ids; afterwards Labels returns ptBr_Labels and
                // Language returns 1, so Labels[53] reads "Sim".
                ChangeLanguage(TextTable.PTBR_LANGUAGE);
                // C# does not let one non-empty case run on into the next, so each case ends in
                // break and the default below is reached only by other system languages.
                break;
    		// Italian device: id 3, table itIt_Labels.
    		case SystemLanguage.Italian:
        		// After this call Labels[53] reads "Si" and Labels[54] reads "No", and Language
        		// returns 3, the position of "Lingua Italiana" in m_LanguageNames.
        		ChangeLanguage(TextTable.ITIT_LANGUAGE);
                break;
            // German device: id 4, table deDe_Labels.
            case SystemLanguage.German:
                // After this call Labels[33] reads "Abbruch" where the English table reads
                // "Cancel", and Language returns 4, the position of "Deutsch".
                ChangeLanguage(TextTable.DEDE_LANGUAGE);
                break;
            // Spanish device: id 5, table esEs_Labels.
            case SystemLanguage.Spanish:
                // After this call Labels[71] reads "Colores" and Language returns 5, the position
                // of "Español".
                ChangeLanguage(TextTable.ESES_LANGUAGE);
                break;
            // Every other system language, including English itself, French or
            // SystemLanguage.Unknown, falls here and selects English, id 0.
            default:
                // Still needed even though current_Language already starts at 0: current_Labels
                // starts null, and only a ChangeLanguage call made after the arrays exist points
                // it at a built table.
                ChangeLanguage(TextTable.ENUS_LANGUAGE);
                break;
        }
    }

    /// <summary>
    /// Makes one of the six tables current by comparing a_Language with each id field in turn and
    /// copying the matching array reference into current_Labels. The ids are static ints, not
    /// constants, so they cannot serve as switch case labels; the if/else chain compares them at
    /// run time instead. A value matching no id, such as 6 or -1, changes nothing: Labels and
    /// Language keep their previous values and no exception is raised. Calling it before any
    /// TextTable is constructed records the id but stores a null table.
    /// </summary>
    public static void ChangeLanguage(int a_Language)
    {
        // The Brazilian id is tested first; if two id fields were ever given the same number, the
        // earliest branch in this chain would win, so PTBR would take precedence over ENUS.
        if (a_Language == PTBR_LANGUAGE)
        {
            // Copies the reference, not the strings. When a later constructor replaces ptBr_Labels
            // with a new array, current_Labels follows only because that constructor calls
            // ChangeLanguage again.
            current_Labels = ptBr_Labels;
            // Stores the argument itself, so Language returns exactly the number passed in, 1 with
            // the default ids.
            current_Language = a_Language;
        }
        else if (a_Language == ENUS_LANGUAGE)
        {
            // The branch the constructor takes for every system language without its own case.
            current_Labels = enUs_Labels;
            // Language now returns 0, matching position 0, "English", of m_LanguageNames.
            current_Language = a_Language;
        }
        else if (a_Language == PTPT_LANGUAGE)
        {
            // The only path to the Portuguese (Pt) table, since no constructor case passes id 2.
            current_Labels = ptPt_Labels;
            // Language now returns 2, matching position 2, "Português (Pt)", of m_LanguageNames.
            current_Language = a_Language;
        }
        else if (a_Language == ITIT_LANGUAGE)
        {
            // In this branch and the next two, the text table and Language are updated together.
            current_Labels = itIt_Labels;
            // Language now returns 3, the position of "Lingua Italiana" in m_LanguageNames.
            current_Language = a_Language;
        }
        else if (a_Language == DEDE_LANGUAGE)
        {
            // Taken when the constructor sees SystemLanguage.German or when a caller passes 4 with
            // the default ids.
            current_Labels = deDe_Labels;
            // Language now returns 4, the position of "Deutsch".
            current_Language = a_Language;
        }
        else if (a_Language == ESES_LANGUAGE)
        {
            // Spanish is the last branch and id 5 the highest default id; a larger number passes
            // every test and leaves the state unchanged.
            current_Labels = esEs_Labels;
            // Language now returns 5, the position of "Español".
            current_Language = a_Language;
        }
    }

    /// <summary>
    /// Returns the active table itself, not a copy, so an element assigned through it changes that
    /// language's strings for every reader until the next construction rebuilds the arrays. A
    /// reference kept from here does not follow later ChangeLanguage calls, so it must be read
    /// again after switching. It is null until a TextTable has been constructed, and also null
    /// after a ChangeLanguage call made before that.
    /// </summary>
    public static string[] Labels
    {
        // With English active, Labels[(int)LabelsIndex.OK_LABEL] is Labels[32], "Ok", and
        // Labels[EXPORT_SIZE_SMALL] is Labels[134], "Small"; an index of LAST_TXT or more throws
        // IndexOutOfRangeException.
        get { return current_Labels; }
    }

    /// <summary>
    /// Reports the id last accepted by ChangeLanguage, 0 to 5 with the default id fields; since ids
    /// equal positions in m_LanguageNames, m_LanguageNames[Language] names the active language.
    /// </summary>
    public static int Language
    {
        // Starts at 0 from current_Language's initializer, so it reports English even while Labels
        // is still null before the first construction.
        get { return current_Language; }
    }

    /// <summary>
    /// Language ids. They are public, static and writable rather than const, and both
    /// ChangeLanguage and the constructor read them on every call, so assigning a different number
    /// here changes which argument selects which table. Their default values 0 to 5 match the
    /// positions in m_LanguageNames.
    /// </summary>
    public static int ENUS_LANGUAGE = 0;
    /// <summary>
    /// 1, Portuguese (Br); also the id the constructor passes for SystemLanguage.Portuguese.
    /// </summary>
    public static int PTBR_LANGUAGE = 1;
    /// <summary>
    /// 2, Portuguese (Pt); no constructor case passes this id, so it is used only when a caller
    /// asks for it.
    /// </summary>
    public static int PTPT_LANGUAGE = 2;
    /// <summary>
    /// 3, Italian, passed by the constructor for SystemLanguage.Italian.
    /// </summary>
    public static int ITIT_LANGUAGE = 3;
    /// <summary>
    /// 4, German, passed by the constructor for SystemLanguage.German.
    /// </summary>
    public static int DEDE_LANGUAGE = 4;
    /// <summary>
    /// 5, Spanish, passed by the constructor for SystemLanguage.Spanish; with the defaults it is
    /// the largest id ChangeLanguage accepts.
    /// </summary>
    public static int ESES_LANGUAGE = 5;

    /// <summary>
    /// Static initializers run in textual order when the type is first used, and enUs_Labels has no
    /// initializer of its own, so at that moment it is still null and this field becomes null too.
    /// It receives a real table only from ChangeLanguage, which the constructor calls after filling
    /// the arrays.
    /// </summary>
    private static string[] current_Labels = enUs_Labels;
    /// <summary>
    /// Reads ENUS_LANGUAGE, declared above and so already initialized to 0; since 0 is also the
    /// default for an int, the result would be the same even if the order were swapped.
    /// </summary>
    private static int current_Language = ENUS_LANGUAGE;

    /// <summary>
    /// Number of entries per table: the last LabelsIndex member,
    /// ERROR_UNVERIFIED_GRACE_DAYS_EXPIRED, has value 480, so valid indexes run from 0 to 480 and
    /// 481 is one past the end. A loop bounded by i &lt; LAST_TXT visits every entry once. When
    /// strings are added, this number must grow together with the enum and with every table.
    /// </summary>
    public static int LAST_TXT = 481;
	/// <summary>
	/// Index 134, the same value as LabelsIndex.USERSETTINGS_PLAYERSIZE_SMALL, so
	/// Labels[EXPORT_SIZE_SMALL] gives "Small" in English, "Pequeno" in Portuguese and "Klein" in
	/// German; as a plain int it indexes without a cast.
	/// </summary>
	public static int EXPORT_SIZE_SMALL = 134;
    /// <summary>
    /// Index 135, equal to LabelsIndex.USERSETTINGS_PLAYERSIZE_MEDIUM: "Medium" in English, "Médio"
    /// in Portuguese, "Mittel" in German.
    /// </summary>
    public static int EXPORT_SIZE_MEDIUM= 135;
    /// <summary>
    /// Index 136, equal to LabelsIndex.USERSETTINGS_PLAYERSIZE_BIG: "Large" in English, "Grande" in
    /// Portuguese, Italian and Spanish, "Gross" in German.
    /// </summary>
    public static int EXPORT_SIZE_LARGE = 136;

    /// <summary>
    /// Names each table position. Members take implicit values from 0 in declaration order, and the
    /// blank lines between groups neither reset nor skip numbers, so ANIMATIONS_TXT is 0 and the
    /// last member is 480. Inserting, removing or reordering a member renumbers every member after
    /// it, which breaks the match with all six tables unless each table gets the same change at the
    /// same position. Because Labels is a plain string array, a member is cast to int before
    /// indexing.
    /// </summary>
    public enum LabelsIndex {
        /// <summary>
        /// 0, the first member, from which every other value counts; English "ANIMATIONS",
        /// Portuguese (Br) "ANIMAÇÕES".
        /// </summary>
        ANIMATIONS_TXT,
        /// <summary>
        /// 1, English "FORMATIONS" but Portuguese (Br) "POSICIONAMENTOS"; member name and text
        /// differ, so entries are found by value, not by matching words.
        /// </summary>
        POSITIONS_TXT,
        /// <summary>
        /// 2, "Player" in English and "Spieler" in German, the same German word that also sits at
        /// 429.
        /// </summary>
        PLAYER_LABEL,
        /// <summary>
        /// 3, "Open Project"; 359 holds the separate entry "Open project", so editing one leaves
        /// the other unchanged.
        /// </summary>
        OPEN_PR_LABEL,
        /// <summary>
        /// 4, English "Save Project", German "Speichere Projekt".
        /// </summary>
        TOOLTIP_SAVE_TXT,
        /// <summary>
        /// 5, English "Save Project As ...", Italian "Salva progetto come..".
        /// </summary>
        TOOLTIP_SAVEAS_TXT,
        /// <summary>
        /// 6, "Exit"; 383 holds "Exit" again in English as an independent entry.
        /// </summary>
        TOOLTIP_EXIT_TXT,
        /// <summary>
        /// 7, English "3D View", Italian "Vista 3d".
        /// </summary>
        TOOLTIP_3DVIEW_TXT,
        /// <summary>
        /// 8, English "Enable Dual-Monitor", while Portuguese (Br) reads "Habilitar/Desabilitar
        /// Projeção" and Portuguese (Pt) "Habilitar/Desabilitar Projecção".
        /// </summary>
        TOOLTIP_PROJECTION_TXT,
        /// <summary>
        /// 9, "New Project"; 358 carries "New project" as a separate entry.
        /// </summary>
        TOOLTIP_NEW_PROJECT_TXT,
        /// <summary>
        /// 10, English "Previous Frame", Portuguese "Voltar Quadro".
        /// </summary>
        ANIMATION_PREVIOUSFRAME_TXT,
        /// <summary>
        /// 11, English "Next Frame", Portuguese "Próximo Quadro".
        /// </summary>
        ANIMATION_NEXTFRAME_TXT,
        /// <summary>
        /// 12, "1/2x", identical in all six tables; the slower "1/4x" sits apart at 45.
        /// </summary>
        ANIMATION_SLOW_TXT,
        /// <summary>
        /// 13, "Normal" in English, both Portuguese tables, German and Spanish, "Normale" in
        /// Italian.
        /// </summary>
        ANIMATION_AUTO_TXT,
        /// <summary>
        /// 14, "1.5x" in every table; the faster "2.0x" sits apart at 46.
        /// </summary>
        ANIMATION_FAST_TXT,
        /// <summary>
        /// 15, English "Play Animation", Portuguese "Tocar Animação".
        /// </summary>
        ANIMATION_PLAY_TXT,
        /// <summary>
        /// 16, English "Stop Animation"; the separate "Pause" and "Resume" follow later at 58 and
        /// 59.
        /// </summary>
        ANIMATION_STOP_TXT,
        /// <summary>
        /// 17, upper-case "ITEMS"; mixed-case "Items" is stored separately at 57 and 375.
        /// </summary>
        ITEMS_TXT,
        /// <summary>
        /// 18, upper-case "VIDEOS"; mixed-case "Videos" is stored separately at 73.
        /// </summary>
        VIDEOS_TXT,
        /// <summary>
        /// 19, English "Save File?", Portuguese (Br) "Salvar Modificações?".
        /// </summary>
        EXIT_SAVEFILE_TXT,
        /// <summary>
        /// 20, the first of eight camera labels at 20 to 27, English "SIDE", German "SEITE"; the
        /// eight keep the same order in every table.
        /// </summary>
        BOARD3D_CAMERA_SIDE,//20
        /// <summary>
        /// 21, English "REVERSE SIDE", Portuguese "LATERAL OPOSTA".
        /// </summary>
        BOARD3D_CAMERA_REVERSESIDE,
        /// <summary>
        /// 22, English "OPP. LEFT", German "GAST LINKS".
        /// </summary>
        BOARD3D_CAMERA_OPPLEFT,
        /// <summary>
        /// 23, English "OPP. RIGHT", German "GAST RECHTS".
        /// </summary>
        BOARD3D_CAMERA_OPPRIGHT,
        /// <summary>
        /// 24, English "OPP. GOAL", German "GAST TOR".
        /// </summary>
        BOARD3D_CAMERA_OPPGOAL,
        /// <summary>
        /// 25, English "HOME LEFT", German "HEIM LINKS".
        /// </summary>
        BOARD3D_CAMERA_HOMELEFT,
        /// <summary>
        /// 26, English "HOME RIGHT", German "HEIM RECHTS".
        /// </summary>
        BOARD3D_CAMERA_HOMERIGHT,
        /// <summary>
        /// 27, English "HOME GOAL", the last of the eight camera positions; the aerial one comes
        /// later at 31, after three other entries.
        /// </summary>
        BOARD3D_CAMERA_HOMEGOAL,
        /// <summary>
        /// 28, English "CAMERAS", Portuguese "CÂMERAS".
        /// </summary>
        BOARD3D_CAMERAS,
        /// <summary>
        /// 29, English "S T.  L I N E U P" and Portuguese "T I T U L A R E S", with letters spaced
        /// out; 248 holds the unspaced "St. Lineup".
        /// </summary>
        TEAMVIEW_STARTINGLINEUP,
        /// <summary>
        /// 30, English "B E N C H", spaced like 29; 249 holds the unspaced "Bench".
        /// </summary>
        TEAMVIEW_BENCH,
        /// <summary>
        /// 31, English "AERIAL", the camera entry that sits apart from the group at 20 to 27.
        /// </summary>
        BOARD3D_CAMERA_AERIAL,//31
        /// <summary>
        /// 32, "Ok" in English, both Portuguese tables, Italian and German; the Spanish table holds
        /// "Listo" here.
        /// </summary>
        OK_LABEL,
        /// <summary>
        /// 33, English "Cancel", German "Abbruch", Portuguese "Cancelar".
        /// </summary>
        CANCEL_LABEL,
        /// <summary>
        /// 34, English "Settings"; the same English word also sits at 39, 261 and 362, each an
        /// independent entry.
        /// </summary>
        USERSETTINGS_TITLE,
        /// <summary>
        /// 35, English "Visual", Portuguese "Aparência".
        /// </summary>
        USERSETTINGS_VISUALSETTINGS_TAB,
        /// <summary>
        /// 36, English "Show name of home team players"; 37 is the opponent counterpart.
        /// </summary>
        USERSETTINGS_PLAYERNAME_TEAM1_CHECKBOX,
        /// <summary>
        /// 37, English "Show name of opponent team players".
        /// </summary>
        USERSETTINGS_PLAYERNAME_TEAM2_CHECKBOX,
        /// <summary>
        /// 38, English "Player Appearance", Portuguese "Aparência Jogador".
        /// </summary>
        USERSETTINGS_VISUALSETTINGS_TAB_PLAYERAPPEARENCE,
        /// <summary>
        /// 39, English "Settings", the same text as 34 but a separate entry.
        /// </summary>
        TOOLTIP_SETTINGS_TXT,
        /// <summary>
        /// 40, English "Animation"; identical English text also sits at 85 and 371.
        /// </summary>
        USERSETTINGS_VISUALSETTINGS_TAB_ANIMATIONPAGE,
        /// <summary>
        /// 41, English "Show ball path during animation"; the player-path counterparts follow much
        /// later at 318 and 319.
        /// </summary>
        SHOW_BALL_INK_TEXT,
        /// <summary>
        /// 42, English "Starter", Portuguese "Titular".
        /// </summary>
        STARTER_LABEL,
        /// <summary>
        /// 43, English "Name"; 266 also reads "Name", and 118 reads "Name: " with a colon and a
        /// space.
        /// </summary>
        NAME_LABEL,
        /// <summary>
        /// 44, English "Num", Portuguese "Núm", Italian and Spanish "Numero".
        /// </summary>
        NUM_LABEL,
        /// <summary>
        /// 45, "1/4x" in all six tables.
        /// </summary>
        ANIMATION_SLOW2_TXT,
        /// <summary>
        /// 46, "2.0x" in all six tables.
        /// </summary>
        ANIMATION_FAST2_TXT,
        /// <summary>
        /// 47, "Subst." in English and Portuguese, "Sostituto" in Italian.
        /// </summary>
        USERSETTINGS_SUBSTITUTION,
        /// <summary>
        /// 48, opening fragment, English "Substitute player \"", ending in a quotation mark; 48, 49
        /// and 50 form one question only with other text placed between them.
        /// </summary>
        USERSETTINGS_SUBSTITUTION_DIALOG_TEXT1,
        /// <summary>
        /// 49, middle fragment; with Portuguese (Br) "\" por \"", joining 48, A, 49, B and 50 gives
        /// Substituir jogador "A" por "B"?.
        /// </summary>
        USERSETTINGS_SUBSTITUTION_DIALOG_TEXT2,
        /// <summary>
        /// 50, closing fragment "\"?", identical in all six tables.
        /// </summary>
        USERSETTINGS_SUBSTITUTION_DIALOG_TEXT3,
        /// <summary>
        /// 51, English "Substitution", Portuguese "Substituição".
        /// </summary>
        USERSETTINGS_SUBSTITUTION_DIALOG_TITLE,
        /// <summary>
        /// 52, English "Apply to all boards", Portuguese "Aplicar em todas as pranchetas".
        /// </summary>
        USERSETTINGS_SUBSTITUTION_DIALOG_APPLYALLBOARD_CHECKBOX,
        /// <summary>
        /// 53, English "Yes", Portuguese "Sim", German "Ja"; 386 holds "Yes" again as a separate
        /// entry.
        /// </summary>
        USERSETTINGS_YES_BUTTON,
        /// <summary>
        /// 54, English "No", Portuguese "Não", German "Nein"; 387 holds "No" again. The blank line
        /// below changes nothing, so the next member is 55.
        /// </summary>
        USERSETTINGS_NO_BUTTON,

        /// <summary>
        /// 55, confirming that the blank line above skipped no value; English "Animations".
        /// </summary>
        TOOLTIP_ANIMATIONS_TXT,//55
        /// <summary>
        /// 56, English "Formations", Portuguese "Posicionamentos".
        /// </summary>
        TOOLTIP_POSITIONS_TXT,
        /// <summary>
        /// 57, English "Items", mixed case unlike 17.
        /// </summary>
        TOOLTIP_ITEMS_TXT,
        /// <summary>
        /// 58, English "Pause", Portuguese "Pausar".
        /// </summary>
        ANIMATION_PAUSE_TXT,
        /// <summary>
        /// 59, English "Resume", Portuguese "Continuar".
        /// </summary>
        ANIMATION_RESUME_TXT,
        /// <summary>
        /// 60, English "Delete Frame", Portuguese "Apagar quadro".
        /// </summary>
        ANIMATION_DELETEFRAME_TXT,//60
        /// <summary>
        /// 61, English "Always ask before deleting animation frame".
        /// </summary>
        USERSETTINGS_ASKBEFOREDELETINGFRAME_CHECKBOX,
        /// <summary>
        /// 62, English "Permanently delete animation frame?".
        /// </summary>
        ANIMATION_DELETEFRAMEDIALOG_TXT,
        /// <summary>
        /// 63, English "Never ask again", Portuguese "Não perguntar novamente".
        /// </summary>
        ANIMATION_DELETEFRAMEDIALOG_NEVERASK_TXT,
        /// <summary>
        /// 64, English "Delete frame", an entry separate from 60 that differs only in case.
        /// </summary>
        ANIMATION_DELETEFRAMEDIALOG_TITLE_TXT,
        /// <summary>
        /// 65, upper-case "PLAYERS"; 429 holds mixed-case "Players".
        /// </summary>
        TEAMVIEW_PLAYERS,

        /// <summary>
        /// 66, English message that the project must be saved before video analysis is used.
        /// </summary>
        PROJECT_BEFORE_VIDEO,
        /// <summary>
        /// 67, an image file filter: description and patterns separated by a pipe; the pattern part
        /// *.jpg;*.jpeg;*.png is the same in all six tables and only the description before the
        /// pipe is translated.
        /// </summary>
        OPENDIALOG_IMAGES,

        /// <summary>
        /// 68, English "Invalid Image", Portuguese "Imagem Inválida".
        /// </summary>
        USERSETTINGS_INVALIDIMAGE,
        /// <summary>
        /// 69, English "Home Team", Portuguese (Br) "Time da Casa", Portuguese (Pt) "Equipa da
        /// Casa".
        /// </summary>
        USERSETTINGS_HOMETEAM,
        /// <summary>
        /// 70, English "Opponent", Portuguese "Adversário".
        /// </summary>
        USERSETTINGS_OPPONENTTEAM,
        /// <summary>
        /// 71, English "Colors", Italian "Colori", German "Farben", Spanish "Colores".
        /// </summary>
        COLORS_LABEL,
        /// <summary>
        /// 72, English "Print", Portuguese "Imprimir".
        /// </summary>
        TOOLTIP_PRINT_TXT,
        /// <summary>
        /// 73, English "Videos", mixed case unlike 18.
        /// </summary>
        VIDEOS_LABEL,
        /// <summary>
        /// 74, English "About us", Portuguese "Sobre".
        /// </summary>
        ABOUT_US_TXT,
        /// <summary>
        /// 75, English "Striped", Portuguese (Pt) "Riscas".
        /// </summary>
        USERSETTINGS_STRIPED,
        /// <summary>
        /// 76, English "Initializing 3D".
        /// </summary>
        VISUALIZATION_3D_SPLASH,
        /// <summary>
        /// 77, English "Starting".
        /// </summary>
        START_SPLASH,
        /// <summary>
        /// 78, English "General", Portuguese "Geral".
        /// </summary>
        USERSETTINGS_VISUALSETTINGS_TAB_GENERALPAGE,//78
        /// <summary>
        /// 79, English "Split Lineup/Bench", Portuguese "Dividir Titular/Suplente".
        /// </summary>
        USERSETTINGS_VISUALSETTINGS_SPLITLINEUP,
        /// <summary>
        /// 80, English "New Formation", Portuguese "Novo posicionamento".
        /// </summary>
        NEW_POSITION,
        /// <summary>
        /// 81, English "New Animation", Portuguese "Nova animação".
        /// </summary>
        NEW_ANIMATION,
        /// <summary>
        /// 82, English "Notes"; the same English word sits at 340 and 378.
        /// </summary>
        TOOLTIP_NOTES_TXT,
        /// <summary>
        /// 83, English "Comments", Portuguese "Comentários".
        /// </summary>
        TOOLTIP_COMMENTS_TXT,
        /// <summary>
        /// 84, English "Formation", Portuguese "Posicionamento".
        /// </summary>
        NEW_POSITION_BOARDNAME,
        /// <summary>
        /// 85, English "Animation", the same text as 40 and 371.
        /// </summary>
        NEW_ANIMATION_BOARDNAME,
        /// <summary>
        /// 86, English "Save As Image".
        /// </summary>
        EXPORT_AS_IMAGE,
        /// <summary>
        /// 87, English "Save As Video".
        /// </summary>
        EXPORT_AS_VIDEO,
        /// <summary>
        /// 88, English "Output", Portuguese "Destino".
        /// </summary>
        EXPORT_OUTPUT,
        /// <summary>
        /// 89, English "Export"; the same word recurs at 364 and 396.
        /// </summary>
        EXPORT_BUTTON,
        /// <summary>
        /// 90, English "Export/Print".
        /// </summary>
        TOOL_TIP_EXPORT,//90
        /// <summary>
        /// 91, English "Export Board", Portuguese "Exportar prancheta".
        /// </summary>
        EXPORT_BOARD_TXT,
        /// <summary>
        /// 92, a filter with one description and one pattern separated by a pipe; the *.mp4 part is
        /// the same in every table.
        /// </summary>
        EXPORT_VIDEO_FILTER,
        /// <summary>
        /// 93, two description and pattern pairs in one string, four fields separated by pipes,
        /// English "JPG Image|*.jpg|JPEG Image|*.jpeg".
        /// </summary>
        EXPORT_IMAGE_FILTER,
        /// <summary>
        /// 94, English "Working", Portuguese "Executando".
        /// </summary>
        EXPORT_WORKING,
        /// <summary>
        /// 95, English "Invalid filename".
        /// </summary>
        EXPORT_INVALID_FILEANAME,
        /// <summary>
        /// 96, English "Exporting image".
        /// </summary>
        EXPORT_EXPORTING_IMAGE,
        /// <summary>
        /// 97, English "Image saved in: ", ending in a colon and a space so text written directly
        /// after it stays separated.
        /// </summary>
        EXPORT_SAVEDIN_IMAGE,
        /// <summary>
        /// 98, English "Failed to save image".
        /// </summary>
        EXPORT_FAILED_IMAGE,
        /// <summary>
        /// 99, English "Exporting video".
        /// </summary>
        EXPORT_EXPORTING_VIDEO,
        /// <summary>
        /// 100, English "Video saved in: ", with the same colon and space as 97.
        /// </summary>
        EXPORT_SAVEDIN_VIDEO,
        /// <summary>
        /// 101, English "Failed to generate video".
        /// </summary>
        EXPORT_FAILED_VIDEO,//101
        /// <summary>
        /// 102, English "Initializing", Portuguese "Inicializando".
        /// </summary>
        EXPORT_INITIALIZING_VIDEO,
        /// <summary>
        /// 103, English "User cancelled"; 147 holds a separate "Cancelled by user".
        /// </summary>
        EXPORT_USERCANCELLED,
        /// <summary>
        /// 104, English "Animation must have more than one frame".
        /// </summary>
        EXPORT_VIDEO_MORETHANONEFRAME,
        
        /// <summary>
        /// 105, English "Loading"; the blank line above does not reset numbering.
        /// </summary>
        PROJECT_LOADING,
        /// <summary>
        /// 106, English "Loading file...".
        /// </summary>
        PROJECT_LOADINGFILE,
        /// <summary>
        /// 107, English "Saving"; Portuguese (Pt) uses "Guardando" where Portuguese (Br) uses
        /// "Salvando".
        /// </summary>
        PROJECT_SAVING,
        /// <summary>
        /// 108, English "Saving File...".
        /// </summary>
        PROJECT_SAVINGFILE,
        /// <summary>
        /// 109, English "Failed to open project".
        /// </summary>
        PROJECT_FAIL_OPEN,
        /// <summary>
        /// 110, English "Failed to save file".
        /// </summary>
        PROJECT_FAIL_SAVE,
        /// <summary>
        /// 111, "pej2" in every table, one entry with no translation at all; 317 ends with the same
        /// text after a dot.
        /// </summary>
        PROJECT_FILE_FILTER,

        /// <summary>
        /// 112, English "Back", Portuguese (Br) "Retornar", Portuguese (Pt) "Voltar".
        /// </summary>
        BACK_LABEL,
        /// <summary>
        /// 113, English "Load", Portuguese "Carregar".
        /// </summary>
        LOAD_LABEL,
        /// <summary>
        /// 114, English "Save Team".
        /// </summary>
        SAVED_TEAM_SAVETEAM,
        /// <summary>
        /// 115, English "Saved Teams:", ending in a colon.
        /// </summary>
        SAVED_TEAM_SAVEDTEAMS,
        /// <summary>
        /// 116, English "Save/Load Home Team".
        /// </summary>
        SAVED_TEAM_SAVELOADHOMETEAM,
        /// <summary>
        /// 117, English "Save/Load Opponent Team".
        /// </summary>
        SAVED_TEAM_SAVELOADOPP,
        /// <summary>
        /// 118, English "Name: " with a colon and a space, unlike 43 and 266.
        /// </summary>
        SAVED_TEAM_NAME,
        /// <summary>
        /// 119, English "Team already exists. Overwrite?"; the same English text is stored again at
        /// 254.
        /// </summary>
        SAVED_TEAM_OVERWRITEQST,
        /// <summary>
        /// 120, opening fragment "Team \"" shared by 121 to 123; joining 120, X and 121 gives Team
        /// "X" overwritten.
        /// </summary>
        SAVED_TEAM_TEAM,
        /// <summary>
        /// 121, closing fragment "\" overwritten".
        /// </summary>
        SAVED_TEAM_OVERWRITTEN,
        /// <summary>
        /// 122, closing fragment "\" saved".
        /// </summary>
        SAVED_TEAM_SAVED,
        /// <summary>
        /// 123, closing fragment "\" loaded".
        /// </summary>
        SAVED_TEAM_LOADED,
        /// <summary>
        /// 124, opening fragment "Do you want to load the team \"", closed by 125 or 126.
        /// </summary>
        SAVED_TEAM_LOADTEAMQST,
        /// <summary>
        /// 125, closing fragment; 124, X and 125 give Do you want to load the team "X" as home
        /// team?.
        /// </summary>
        SAVED_TEAM_ASHOMETEAM,
        /// <summary>
        /// 126, closing fragment "\" as opponent team?".
        /// </summary>
        SAVED_TEAM_ASOPP,
        /// <summary>
        /// 127, fragment "Are you sure you want to delete \"" ending in a quotation mark.
        /// </summary>
        SAVED_TEAM_DELETEQST,
        /// <summary>
        /// 128, English "Delete team".
        /// </summary>
        SAVED_TEAM_DELETETIP,
        /// <summary>
        /// 129, English "Set as default team".
        /// </summary>
        SAVED_TEAM_DEFAULTTIP,

        /// <summary>
        /// 130, English "Teams", Portuguese (Pt) "Equipas".
        /// </summary>
        USERSETTINGS_TEAMS,
        /// <summary>
        /// 131, English "To continue all changes must be applied. Continue?".
        /// </summary>
        USERSETTINGS_APPLYCHANGESCONTINUE,
        /// <summary>
        /// 132, English "Save/Load Team".
        /// </summary>
        SAVED_TEAM_SAVELOADTEAM,

        /// <summary>
        /// 133, English "Player Size: "; the three sizes follow at 134 to 136.
        /// </summary>
        USERSETTINGS_PLAYERSIZE,
        /// <summary>
        /// 134, English "Small", the same index as EXPORT_SIZE_SMALL.
        /// </summary>
        USERSETTINGS_PLAYERSIZE_SMALL,
        /// <summary>
        /// 135, English "Medium", the same index as EXPORT_SIZE_MEDIUM.
        /// </summary>
        USERSETTINGS_PLAYERSIZE_MEDIUM,
        /// <summary>
        /// 136, English "Large", the same index as EXPORT_SIZE_LARGE.
        /// </summary>
        USERSETTINGS_PLAYERSIZE_BIG,
        /// <summary>
        /// 137, English "Window Resolution:".
        /// </summary>
        USERSETTINGS_WINDOWSIZE,
        /// <summary>
        /// 138, English "Full Screen", Portuguese "Tela Cheia".
        /// </summary>
        USERSETTINGS_WINDOWSIZE_FULL,
        /// <summary>
        /// 139, notice that a new window size applies only at the next launch.
        /// </summary>
        USERSETTINGS_WINDOWSIZE_MSG,

        /// <summary>
        /// 140, English "Import Project".
        /// </summary>
        TOOL_TIP_IMPORT,
        /// <summary>
        /// 141, English "Import", Portuguese "Importar".
        /// </summary>
        IMPORT_LABEL,
        /// <summary>
        /// 142, English "Boards Imported from", with no trailing space.
        /// </summary>
        IMPORTBOARD_BOARDSIMPORTEDFROM,
        /// <summary>
        /// 143, English "Importing Project".
        /// </summary>
        IMPORTBOARD_IMPORTINGPROJECT,
        /// <summary>
        /// 144, English "Reading Formations ...".
        /// </summary>
        IMPORTBOARD_READINGPOSITIONS,
        /// <summary>
        /// 145, English "Reading Animations ...".
        /// </summary>
        IMPORTBOARD_READINGANIMATIONS,
        /// <summary>
        /// 146, English "Failed To Read Project".
        /// </summary>
        IMPORTBOARD_FAILEDTOREADPROJECT,
        /// <summary>
        /// 147, English "Cancelled by user", separate from 103.
        /// </summary>
        IMPORTBOARD_USERCANCELLED,
        /// <summary>
        /// 148, English "Copying Boards ...".
        /// </summary>
        IMPORTBOARD_COPYINGBOARDS,
        /// <summary>
        /// 149, English message that boards were imported.
        /// </summary>
        IMPORTBOARD_IMPORTSUCCESS,
        /// <summary>
        /// 150, English "Failed to import board".
        /// </summary>
        IMPORTBOARD_FAILEDTOIMPORT,
        /// <summary>
        /// 151, English "No Board Selected".
        /// </summary>
        IMPORTBOARD_NOBOARDSELECTED,

        /// <summary>
        /// 152, warning that the monitor resolution is below a 1024x720 minimum.
        /// </summary>
        GENERAL_WINDOW_RESOLUTION_INFO,
        /// <summary>
        /// 153, English "Applying changes ...".
        /// </summary>
        GENERAL_APPLYING_CHANGES,
        GENERAL_COPYRIGHT,
        
        /// <summary>
        /// 155, English "Tools"; 369 holds "Tools" again.
        /// </summary>
        TOOLTIP_TOOLS,
        /// <summary>
        /// 156, English "Change field of view".
        /// </summary>
        TOOLTIP_CAMERA,
        
        /// <summary>
        /// 157, English message that an internal error occurred and the application will close.
        /// </summary>
        GENERAL_FATALERROR,
        
        /// <summary>
        /// 158, English "Enable/Disable Eraser".
        /// </summary>
        PENSETUP_ENABLEERASE,
        /// <summary>
        /// 159, English "Erase all strokes".
        /// </summary>
        PENSETUP_ERASEALL,
        /// <summary>
        /// 160, English "Draw line".
        /// </summary>
        PENSETUP_DRAWLINE,
        /// <summary>
        /// 161, English "Draw arrow"; the dashed style is stored later, at 230.
        /// </summary>
        PENSETUP_DRAWARROW,
        
        /// <summary>
        /// 162, English "English", Portuguese "Inglês"; only two language names are stored here,
        /// unlike the six in m_LanguageNames.
        /// </summary>
        USERSETTINGS_ENGLISH,
        /// <summary>
        /// 163, English "Portuguese", Portuguese "Português"; the German table holds the English
        /// words at 162 and 163.
        /// </summary>
        USERSETTINGS_PORTUGUESE,
        /// <summary>
        /// 164, notice that a language change applies at the next run.
        /// </summary>
        USERSETTINGS_LANGAPPLY,
        /// <summary>
        /// 165, English "Language:", also English text in the German table.
        /// </summary>
        USERSETTINGS_LANG,

        /// <summary>
        /// 166, English "Undo", Spanish "Deshacer".
        /// </summary>
        UNDO_TXT,
        /// <summary>
        /// 167, English "Redo", Spanish "Rehacer".
        /// </summary>
        REDO_TXT,
        /// <summary>
        /// 168, English "Size", Portuguese (Br) "Tam.:".
        /// </summary>
        EXPORT_SIZE_TXT,
        
        /// <summary>
        /// 169, English "Restore pen colors".
        /// </summary>
        USERSETTINGS_RESTOREPENCOLORS,
        /// <summary>
        /// 170, English "Pen colors restored".
        /// </summary>
        USERSETTINGS_RESTOREDPENCOLORS,
        
        /// <summary>
        /// 171, English "Copy Board".
        /// </summary>
        BOARDLIST_COPY,
        /// <summary>
        /// 172, English "Delete Board?".
        /// </summary>
        BOARDLIST_DELETE,
        /// <summary>
        /// 173, English "Copy Home Team Formation to Current Board".
        /// </summary>
        BOARDLIST_COPYHOME,
        /// <summary>
        /// 174, English "Copy Opp. Team Formation to Current Board".
        /// </summary>
        BOARDLIST_COPYOPP,
        /// <summary>
        /// 175, English "Copy Ink to Current Board".
        /// </summary>
        BOARDLIST_COPYINK,
        
        /// <summary>
        /// 176, English "Video Analysis", German "Video Analyse".
        /// </summary>
        LOADING_VIDEO,

        /// <summary>
        /// 177, English "Position", Portuguese "Posição"; the per-sport position groups follow.
        /// </summary>
        POSITION_LABEL,
        /// <summary>
        /// 178, first soccer position, English "Goalkeeper"; the same word recurs at 184 and 192,
        /// once per sport group.
        /// </summary>
        POSITIONS_SOCCER_GK,
        /// <summary>
        /// 179, English "Center back".
        /// </summary>
        POSITIONS_SOCCER_CB,
        /// <summary>
        /// 180, English "Side back".
        /// </summary>
        POSITIONS_SOCCER_SB,
        /// <summary>
        /// 181, English "Def. midfielder".
        /// </summary>
        POSITIONS_SOCCER_DM,
        /// <summary>
        /// 182, English "Att. midfielder".
        /// </summary>
        POSITIONS_SOCCER_OM,
        /// <summary>
        /// 183, English "Forward", last of the soccer group 178 to 183.
        /// </summary>
        POSITIONS_SOCCER_F,

        /// <summary>
        /// 184, first of the group 184 to 188, English "Goalkeeper".
        /// </summary>
        POSITIONS_HANDBALL_Goalkeeper,
        /// <summary>
        /// 185, English "Far", German "Aussen".
        /// </summary>
        POSITIONS_HANDBALL_Far,
        /// <summary>
        /// 186, English "Half", German "Halb".
        /// </summary>
        POSITIONS_HANDBALL_Half,
        /// <summary>
        /// 187, English "Center", German "Rückraum".
        /// </summary>
        POSITIONS_HANDBALL_Center,
        /// <summary>
        /// 188, English "Pivot", German "Kreis".
        /// </summary>
        POSITIONS_HANDBALL_Pivot,

        /// <summary>
        /// 189, first of the group 189 to 191, English "Guard".
        /// </summary>
        POSITIONS_BASKETBALL_Guard,
        /// <summary>
        /// 190, English "Forward".
        /// </summary>
        POSITIONS_BASKETBALL_Forward,
        /// <summary>
        /// 191, English "Center", the same English word as 187.
        /// </summary>
        POSITIONS_BASKETBALL_Center,

        /// <summary>
        /// 192, first of the group 192 to 195, English "Goalkeeper".
        /// </summary>
        POSITIONS_FUTSAL_Goalkeeper,
        /// <summary>
        /// 193, English "Defender".
        /// </summary>
        POSITIONS_FUTSAL_Defender,
        /// <summary>
        /// 194, English "Midfielder".
        /// </summary>
        POSITIONS_FUTSAL_Midfielder,
        /// <summary>
        /// 195, English "Striker".
        /// </summary>
        POSITIONS_FUTSAL_Striker,

        /// <summary>
        /// 196, first of the group 196 to 198, English "Goalie".
        /// </summary>
        POSITIONS_HOCKEY_Goalie,
        /// <summary>
        /// 197, English "Defender".
        /// </summary>
        POSITIONS_HOCKEY_Defender,
        /// <summary>
        /// 198, English "Forward", closing the last of these position groups.
        /// </summary>
        POSITIONS_HOCKEY_Forward,

        /// <summary>
        /// 199, English "3D Settings", Portuguese "Configurações 3D".
        /// </summary>
        THREED_SETTINGS_LABEL,
        /// <summary>
        /// 200, English "Performance", Portuguese "Desempenho".
        /// </summary>
        USERSETTINGS_3DSETTINGS_PERFORMANCE,
        /// <summary>
        /// 201, English "Perf.", a shortened form of 200; Spanish "Cap.".
        /// </summary>
        USERSETTINGS_3DSETTINGS_PERF,
        /// <summary>
        /// 202, English "Quality", Portuguese "Qualidade".
        /// </summary>
        USERSETTINGS_3DSETTINGS_QUALITY,

        /// <summary>
        /// 203, English "Licensed to: ", ending in a colon and a space.
        /// </summary>
        GENERAL_LICENSEDTO,
        /// <summary>
        /// 204, English "Expiration Date: "; 455 holds "Expiration date" without the colon.
        /// </summary>
        GENERAL_EXPIRATIONDATE,

        /// <summary>
        /// 205, English "Change Logo".
        /// </summary>
        USERSETTINGS_CHANGELOGO,
        /// <summary>
        /// 206, English "Horizontal".
        /// </summary>
        USERSETTINGS_HORIZONTAL,
        /// <summary>
        /// 207, English "Vertical".
        /// </summary>
        USERSETTINGS_VERTICAL,
        /// <summary>
        /// 208, English "Diagonal"; 206 to 208 read the same in English and Portuguese.
        /// </summary>
        USERSETTINGS_DIAGONAL,

        /// <summary>
        /// 209, question telling the user the license has expired.
        /// </summary>
        LICENSE_EXPIRED,
        /// <summary>
        /// 210, question telling the user the copy is not activated.
        /// </summary>
        LICENSE_NOTACTIVATED,
        /// <summary>
        /// 211, question warning that the license is about to expire.
        /// </summary>
        LICENSE_WARNING,
        /// <summary>
        /// 212, question announcing a newer version.
        /// </summary>
        GENERAL_UPDATE,
        
        /// <summary>
        /// 213, message that the video analysis tool hit an error and must close.
        /// </summary>
        GENERAL_VIDEOERROR,

        /// <summary>
        /// 214, a demo notice that spans several lines through \r\n in the English, Portuguese and
        /// German tables and stays on one line in Italian and Spanish.
        /// </summary>
        DEMO_NOTES,
        /// <summary>
        /// 215, English "(Demo Version) Maximum number of stored teams reached".
        /// </summary>
        DEMO_MAXSTORED,
        /// <summary>
        /// 216, question telling the user the trial period has expired.
        /// </summary>
        DEMO_EXPIRED,

        /// <summary>
        /// 217, first of thirteen rugby entries at 217 to 229, English "Prop Loosehead".
        /// </summary>
        RUGBY_POSITION1,
        /// <summary>
        /// 218, English "Hooker".
        /// </summary>
        RUGBY_POSITION2,
        /// <summary>
        /// 219, English "Prop Tighthead".
        /// </summary>
        RUGBY_POSITION34,
        /// <summary>
        /// 220, English "Second Row".
        /// </summary>
        RUGBY_POSITION56,
        /// <summary>
        /// 221, English "Flanger".
        /// </summary>
        RUGBY_POSITION7,
        /// <summary>
        /// 222, English "Number 8".
        /// </summary>
        RUGBY_POSITION8,
        /// <summary>
        /// 223, English "Scrum Half".
        /// </summary>
        RUGBY_POSITION9,
        /// <summary>
        /// 224, English "Fly Half".
        /// </summary>
        RUGBY_POSITION10,
        /// <summary>
        /// 225, English "Wing".
        /// </summary>
        RUGBY_POSITION11,
        /// <summary>
        /// 226, English "Inside Centre".
        /// </summary>
        RUGBY_POSITION12,
        /// <summary>
        /// 227, English "Outside Centre".
        /// </summary>
        RUGBY_POSITION13,
        /// <summary>
        /// 228, English "Wing" again, separate from 225.
        /// </summary>
        RUGBY_POSITION14,
        /// <summary>
        /// 229, English "Fullback", the last rugby entry.
        /// </summary>
        RUGBY_POSITION15,
        /// <summary>
        /// 230, English "Dashed", Portuguese "Tracejado".
        /// </summary>
        PENSETUP_DRAWDASHED,
        /// <summary>
        /// 231, a web address rather than prose; both Portuguese tables hold one address and the
        /// other four tables another.
        /// </summary>
        MENU_HELP_URL,

        /// <summary>
        /// 232, message that exporting to a social network failed.
        /// </summary>
        EXPORT_FB_FAILED,
        /// <summary>
        /// 233, message that a post to a social network succeeded.
        /// </summary>
        EXPORT_FB_SUCCESS,
        /// <summary>
        /// 234, English "Exporting...".
        /// </summary>
        EXPORTING_TXT,
        /// <summary>
        /// 235, English "Description:", Portuguese "Legenda:".
        /// </summary>
        EXPORTING_FB_CAPTION_TXT,
        /// <summary>
        /// 236, English "No email account available".
        /// </summary>
        EXPORT_EMAIL_NOACCOUNT,
        /// <summary>
        /// 237, English "Image successfully saved"; 341 holds the near-identical "Image saved
        /// successfully".
        /// </summary>
        EXPORT_CAMERA_SUCCESS,

        /// <summary>
        /// 238, English "No item selected.".
        /// </summary>
        DIALOG_OPEN_NOITEMSELECTED,
        /// <summary>
        /// 239, English "Are you sure you want to delete the selected file?".
        /// </summary>
        DIALOG_OPEN_DELETE,
        /// <summary>
        /// 240, English "All changes will be lost. Do you want to save them?".
        /// </summary>
        DIALOG_OPEN_CHANGESLOST,
        /// <summary>
        /// 241, the same warning as 240 worded for creating a new project.
        /// </summary>
        DIALOG_NEW_CHANGESLOST,
        
        /// <summary>
        /// 242, English "Loading ...", separate from 105.
        /// </summary>
        ACTIVITY_LOADING,
        /// <summary>
        /// 243, English "Saving ...", separate from 107.
        /// </summary>
        ACTIVITY_SAVING,
        /// <summary>
        /// 244, English "Creating Project ...".
        /// </summary>
        ACTIVITY_CREATINGPROJECT,
        
        /// <summary>
        /// 245, English question about removing all ink from the board.
        /// </summary>
        DIALOG_ERASEALL,

        /// <summary>
        /// 246, English "Open file".
        /// </summary>
        DIALOG_OPEN_TITLE,
        /// <summary>
        /// 247, English "Save as"; 361 holds "Save as" again.
        /// </summary>
        DIALOG_SAVE_TITLE,

        /// <summary>
        /// 248, English "St. Lineup", Portuguese "Titulares".
        /// </summary>
        PLAYERLIST_STARTING,
        /// <summary>
        /// 249, English "Bench", Portuguese "Reservas".
        /// </summary>
        PLAYERLIST_BENCH,

        /// <summary>
        /// 250, first of four jersey styles at 250 to 253, English "Plain", Portuguese "Liso".
        /// </summary>
        JERSEY_PLAIN,
        /// <summary>
        /// 251, the vertical-stripes style.
        /// </summary>
        JERSEY_VSTRIPED,
        /// <summary>
        /// 252, the horizontal-stripes style.
        /// </summary>
        JERSEY_HSTRIPED,
        /// <summary>
        /// 253, the diagonal-stripes style.
        /// </summary>
        JERSEY_DSTRIPED,

        /// <summary>
        /// 254, English "Team already exists. Overwrite?", the same text as 119.
        /// </summary>
        STORETEAM_ALREADY,
        /// <summary>
        /// 255, confirmation that a team was stored.
        /// </summary>
        STORETEAM_SUCCESS,

        /// <summary>
        /// 256, English "Rename file:".
        /// </summary>
        FILE_RENAME,
        /// <summary>
        /// 257, English "R,G,B values must be between 0 and 255", the range of an 8-bit color
        /// channel; the Portuguese text states only the 0 to 255 range.
        /// </summary>
        COLORPICKER_ERROR,


        /// <summary>
        /// 258, English "Take photo"; the two blank lines above skip no value.
        /// </summary>
        TAKE_PHOTO_LABEL,
        /// <summary>
        /// 259, English "Choose image".
        /// </summary>
        CHOOSE_IMAGE_LABEL,
        /// <summary>
        /// 260, English "Stored Teams".
        /// </summary>
        STORED_TEAMS_LABEL,
        /// <summary>
        /// 261, English "Settings", once more the same word as 34.
        /// </summary>
        CONFIG_TITLE,
        /// <summary>
        /// 262, English "Home team appearance".
        /// </summary>
        CONFIG_DIALOG_HOME_TEAM_STYLE,
        /// <summary>
        /// 263, English "Away team appearance".
        /// </summary>
        CONFIG_DIALOG_AWAY_TEAM_STYLE,
        /// <summary>
        /// 264, English "Players/items size".
        /// </summary>
        PLAYER_ITEM_SIZE_LABEL,
        /// <summary>
        /// 265, English "Name + Number"; Portuguese (Pt) puts the parts the other way, "Número +
        /// Nome".
        /// </summary>
        CONFIG_DIALOG_NAME_NUMBER_OPTION,
        /// <summary>
        /// 266, English "Name".
        /// </summary>
        CONFIG_DIALOG_NAME_OPTION,
        /// <summary>
        /// 267, English "Number".
        /// </summary>
        CONFIG_DIALOG_NUMBER_OPTION,
        /// <summary>
        /// 268, English "None", Portuguese "Nenhum".
        /// </summary>
        CONFIG_DIALOG_NONE_OPTION,

        /// <summary>
        /// 269, English "File already exists. Overwrite?".
        /// </summary>
        OVERWRITE_FILE_TEXT,

        /// <summary>
        /// 270, question that a feature is missing in the lite version.
        /// </summary>
        DEMO_NOT_APPSTORE,
        /// <summary>
        /// 271, notice on which exports the lite version allows.
        /// </summary>
        DEMO_NOT_FB,
        /// <summary>
        /// 272, a web address, the same in all six tables.
        /// </summary>
        DEMO_FULL_APPSTORE_URL,
        /// <summary>
        /// 273, English "Wait...", Portuguese "Aguarde...".
        /// </summary>
        ACTIVITY_WAIT,
        /// <summary>
        /// 274, warning that changes will be lost, worded for exiting.
        /// </summary>
        SAVE_CHANGES_QUIT_TEXT,
        /// <summary>
        /// 275, English "Are you sure you want to quit?".
        /// </summary>
        QUIT_TEXT,
        /// <summary>
        /// 276, English "Are you sure you want to delete this board?".
        /// </summary>
        UIBOARDLIST_DELETE,
        /// <summary>
        /// 277, English "Invalid application license.".
        /// </summary>
        UISTATE,
        /// <summary>
        /// 278, lite limit on stored teams; the English text names 3.
        /// </summary>
        DEMO_MAX_TEAM_STORED,
        /// <summary>
        /// 279, a question asking whether the user enjoys the application.
        /// </summary>
        ENJOYING_TP_TEXT,
        /// <summary>
        /// 280, English "If so, please rate it to support its development!".
        /// </summary>
        RATE_TEXT,

        /// <summary>
        /// 281, lite limit on boards per project; the English text names 3.
        /// </summary>
        DEMO_MAX_BOARDS,
        /// <summary>
        /// 282, English "Are you sure you want to delete this animation frame?".
        /// </summary>
        ERASE_FRAME_TEXT,
        /// <summary>
        /// 283, English "Frame: ", ending in a colon and a space.
        /// </summary>
        ANIMATION_FRAMES,
        /// <summary>
        /// 284, lite limit on frames per animation; the English text names 3.
        /// </summary>
        DEMO_MAX_FRAMES,
        /// <summary>
        /// 285, lite limit of one project.
        /// </summary>
        DEMO_MAX_PROJECTS,

        /// <summary>
        /// 286, English "Failed to export animation as video".
        /// </summary>
        EXPORT_ANIM_FAILED,
        /// <summary>
        /// 287, message that the animation export succeeded.
        /// </summary>
        EXPORT_ANIM_CAMERA_SUCCESS,
        /// <summary>
        /// 288, English "New Feature".
        /// </summary>
        EXPORT_ANIM_ANNOUNCE_ALERT_TITLE,
        /// <summary>
        /// 289, announcement that exporting animations as video is now free.
        /// </summary>
        EXPORT_ANIM_ANNOUNCE_ALERT_MSG,
        /// <summary>
        /// 290, English "Failed to purchase in-app feature".
        /// </summary>
        IN_APP_PURCHASE_FAILED,
        /// <summary>
        /// 291, English "Feature successfully purchased".
        /// </summary>
        IN_APP_PURCHASE_SUCCESS,

        /// <summary>
        /// 292, English "Restore purchases".
        /// </summary>
        RESTORE_PURCHASES_LABEL,
        /// <summary>
        /// 293, English "Purchases successfully restored".
        /// </summary>
        IN_APP_PURCHASE_RESTORE_SUCCESS,
        /// <summary>
        /// 294, English "Failed to restore purchases".
        /// </summary>
        IN_APP_PURCHASE_RESTORE_FAILED,

        /// <summary>
        /// 295, English "Photo", the first of a jersey group that runs to 307.
        /// </summary>
        JERSEY_PHOTO,
        /// <summary>
        /// 296, English "Centered vertical stripe".
        /// </summary>
        JERSEY_AJAX,
        /// <summary>
        /// 297, English "Centered horizontal stripe".
        /// </summary>
        JERSEY_BOCA,
        /// <summary>
        /// 298, English "Two horizontal stripes".
        /// </summary>
        JERSEY_COXA1,
        /// <summary>
        /// 299, English "Double W".
        /// </summary>
        JERSEY_COXA2,
        /// <summary>
        /// 300, English "Small vertical stripe".
        /// </summary>
        JERSEY_GALA1,
        /// <summary>
        /// 301, English "Vertical Split".
        /// </summary>
        JERSEY_GALA2,
        /// <summary>
        /// 302, the horizontal split style.
        /// </summary>
        JERSEY_GALA3,
        /// <summary>
        /// 303, English "Two-colors horizontal stripes".
        /// </summary>
        JERSEY_SPFC,
        /// <summary>
        /// 304, English "Cross", Portuguese "Cruz".
        /// </summary>
        JERSEY_VASCO,
        /// <summary>
        /// 305, English "Single V".
        /// </summary>
        JERSEY_VELEZ1,
        /// <summary>
        /// 306, English "Double V".
        /// </summary>
        JERSEY_VELEZ2,
        /// <summary>
        /// 307, English "More", closing the jersey group.
        /// </summary>
        JERSEY_MORE,

        /// <summary>
        /// 308, English "NOW FREE - New shirt styles".
        /// </summary>
        JERSEY_INK_ANNOUNCE_ALERT_MSG,
        /// <summary>
        /// 309, an invitation to register for free extra features.
        /// </summary>
        JERSEY_REGISTER,

        /// <summary>
        /// 310, English "Register or log in:".
        /// </summary>
        REGISTER_LOGIN_LABEL,
        /// <summary>
        /// 311, English "Invalid email or passwords don't match".
        /// </summary>
        INVALID_EMAIL_MATCH_PWD_TEXT,
        /// <summary>
        /// 312, English "Failed to connect to server"; 474 holds a longer variant.
        /// </summary>
        FAILED_SERVER_TEXT,
        /// <summary>
        /// 313, message that registration succeeded.
        /// </summary>
        USER_REGISTER_SUCCESS,
        /// <summary>
        /// 314, "Email:" in English and Portuguese.
        /// </summary>
        EMAIL_COLON_LABEL,
        /// <summary>
        /// 315, English "Password:", Portuguese "Senha:".
        /// </summary>
        PASSWORD_COLON_LABEL,
        /// <summary>
        /// 316, "Confirm.:" in English and Portuguese.
        /// </summary>
        CONFIRM_COLON_LABEL,
        /// <summary>
        /// 317, a file name rather than prose: "BasicFormations.pej2" in English, Italian, German
        /// and Spanish, "FormaçõesBásicas.pej2" in both Portuguese tables, so the name follows the
        /// active table while the extension matches 111.
        /// </summary>
        BASIC_FORMATIONS_FILE,
        /// <summary>
        /// 318, English "Show player (home team) path during animation".
        /// </summary>
        SHOW_HOME_TEAM_INK_TEXT,
        /// <summary>
        /// 319, the away-team counterpart of 318.
        /// </summary>
        SHOW_AWAY_TEAM_INK_TEXT,
        
        /// <summary>
        /// 320, English "Animation with curved paths, file association and basic formations".
        /// </summary>
        NEW_FEATURES_16,

        /// <summary>
        /// 321, English "Animated Boards".
        /// </summary>
        ANIMATED_BOARDS_LABEL,
        /// <summary>
        /// 322, English "Static Boards".
        /// </summary>
        STATIC_BOARDS_LABEL,
        /// <summary>
        /// 323, English "Rename Board".
        /// </summary>
        RENAME_BOARD_LABEL,
        /// <summary>
        /// 324, English "3D Tutorial".
        /// </summary>
        TUTORIAL_3D_TITLE,
        /// <summary>
        /// 325, English "Zoom Out", Portuguese "Afastar".
        /// </summary>
        ZOOM_OUT_LABEL,
        /// <summary>
        /// 326, English "Zoom In", Portuguese "Aproximar".
        /// </summary>
        ZOOM_IN_LABEL,
        /// <summary>
        /// 327, English "Rotate".
        /// </summary>
        ROTATE_LABEL,
        /// <summary>
        /// 328, English "Navigate", Portuguese "Mover".
        /// </summary>
        NAVIGATE_LABEL,
        /// <summary>
        /// 329, an announcement asking the user to register or log in to an account.
        /// </summary>
        REGISTER_NEW_FEATURES_TEXT,
        /// <summary>
        /// 330, the account title.
        /// </summary>
        SOLNEVANCOM_TITLE,
        /// <summary>
        /// 331, a notice that a feature is unsupported on one platform build.
        /// </summary>
        ANDROID_FEATURE_NOT_SUPPORTED,
        /// <summary>
        /// 332, English "Reposition the entire team?".
        /// </summary>
        REPOSITION_TEAM_TEXT,
        /// <summary>
        /// 333, a notice that a feature is unsupported on one operating system version.
        /// </summary>
        IOS_VERSION_NOT_SUPPORTED,
        /// <summary>
        /// 334, a notice that a feature is unsupported on one desktop platform.
        /// </summary>
        OSX_FEATURE_NOT_SUPPORTED,

        /// <summary>
        /// 335, first of the five entries at 335 to 339, English "Setter".
        /// </summary>
        VOLLEY_POSITION1,
        /// <summary>
        /// 336, English "Outside Hitter".
        /// </summary>
        VOLLEY_POSITION25,
        /// <summary>
        /// 337, English "Middle Blocker".
        /// </summary>
        VOLLEY_POSITION3,
        /// <summary>
        /// 338, English "Opposite".
        /// </summary>
        VOLLEY_POSITION4,
        /// <summary>
        /// 339, English "Libero".
        /// </summary>
        VOLLEY_POSITION6,

        /// <summary>
        /// 340, English "Notes".
        /// </summary>
        NOTES_LABEL,
        /// <summary>
        /// 341, English "Image saved successfully".
        /// </summary>
        DOCUMENT_EXPORT_SUCCESS,

        /// <summary>
        /// 342, English "Folders", Portuguese "Pastas".
        /// </summary>
        FOLDERS_LABEL,
        /// <summary>
        /// 343, English "Projects".
        /// </summary>
        PROJECTS_LABEL,
        /// <summary>
        /// 344, English "All".
        /// </summary>
        ALL_PROJECTS_LABEL,
        /// <summary>
        /// 345, English "Rename Folder".
        /// </summary>
        RENAME_FOLDER_LABEL,
        /// <summary>
        /// 346, English "Name already exists".
        /// </summary>
        NAME_ALREADY_EXISTS_LABEL,
        /// <summary>
        /// 347, English "Invalid folder name".
        /// </summary>
        INVALID_FOLDER_NAME_TEXT,
        /// <summary>
        /// 348, English "Overwrite project?".
        /// </summary>
        OVERWRITE_PROJECT_TEXT,
        /// <summary>
        /// 349, English "Create folder".
        /// </summary>
        ADD_FOLDER_LABEL,
        /// <summary>
        /// 350, English question about deleting the selected folder.
        /// </summary>
        DELETE_FOLDER_TEXT,
        /// <summary>
        /// 351, English "You cannot delete this folder".
        /// </summary>
        CANNOT_DELETE_FOLDER_TEXT,
        /// <summary>
        /// 352, English "No folder selected".
        /// </summary>
        NO_FOLDER_SELECTED_TEXT,
        /// <summary>
        /// 353, English "No project selected".
        /// </summary>
        NO_FILE_SELECTED_TEXT,
        /// <summary>
        /// 354, English "You cannot rename this folder", text the German table also holds in
        /// English.
        /// </summary>
        CANNOT_EDIT_FOLDER_TEXT,

        /// <summary>
        /// 355, English "Open".
        /// </summary>
        OPEN_LABEL,
        /// <summary>
        /// 356, English "Save"; 360 holds "Save" again.
        /// </summary>
        SAVE_LABEL,
        /// <summary>
        /// 357, English "New Folder".
        /// </summary>
        NEW_FOLDER_LABEL,
        /// <summary>
        /// 358, English "New project".
        /// </summary>
        NEW_PROJECT_LABEL,
        /// <summary>
        /// 359, English "Open project".
        /// </summary>
        OPEN_PROJECT_LABEL,
        /// <summary>
        /// 360, English "Save".
        /// </summary>
        BUTTON_SAVE,
        /// <summary>
        /// 361, English "Save as".
        /// </summary>
        SAVE_AS_LABEL,
        /// <summary>
        /// 362, English "Settings".
        /// </summary>
        SETTINGS_LABEL,
        /// <summary>
        /// 363, English "Help".
        /// </summary>
        HELP_LABEL,
        /// <summary>
        /// 364, English "Export".
        /// </summary>
        EXPORT_LABEL,
        /// <summary>
        /// 365, English "Boards".
        /// </summary>
        BOARDS_LABEL,
        /// <summary>
        /// 366, English "Field", Portuguese "Campo".
        /// </summary>
        FIELD_LABEL,
        /// <summary>
        /// 367, "3D" in all six tables.
        /// </summary>
        THREED_LABEL,
        /// <summary>
        /// 368, "Menu" in all six tables.
        /// </summary>
        MENU_LABEL,
        /// <summary>
        /// 369, English "Tools".
        /// </summary>
        TOOLS_LABEL,
        /// <summary>
        /// 370, English "Edit".
        /// </summary>
        EDIT_LABEL,
        /// <summary>
        /// 371, English "Animation".
        /// </summary>
        ANIMATION_LABEL,
        /// <summary>
        /// 372, English "Controls".
        /// </summary>
        CONTROLS_LABEL,
        /// <summary>
        /// 373, English "Line".
        /// </summary>
        BUTTON_LINE,
        /// <summary>
        /// 374, English "Free".
        /// </summary>
        BUTTON_FREE_DRAWING,
        /// <summary>
        /// 375, English "Items".
        /// </summary>
        ITEMS_LABEL,
        /// <summary>
        /// 376, English "Eraser".
        /// </summary>
        BUTTON_ERASER,
        /// <summary>
        /// 377, English "Erase all".
        /// </summary>
        BUTTON_ERASE_ALL,
        /// <summary>
        /// 378, English "Notes".
        /// </summary>
        BUTTON_NOTES,
        /// <summary>
        /// 379, English "Delete".
        /// </summary>
        DELETE_LABEL,
        /// <summary>
        /// 380, English "Speed".
        /// </summary>
        SPEED_LABEL,
        /// <summary>
        /// 381, English "Camera".
        /// </summary>
        CAMERA_LABEL,
        /// <summary>
        /// 382, English "Scale".
        /// </summary>
        SCALE_LABEL,
        /// <summary>
        /// 383, English "Exit", the same text as 6.
        /// </summary>
        EXIT_LABEL,
        /// <summary>
        /// 384, English "Team settings".
        /// </summary>
        TEAM_SETTINGS_LABEL,
        /// <summary>
        /// 385, English "Add player".
        /// </summary>
        ADD_PLAYER_LABEL,
        /// <summary>
        /// 386, English "Yes", the same text as 53.
        /// </summary>
        YES_LABEL,
        /// <summary>
        /// 387, English "No", the same text as 54.
        /// </summary>
        NO_LABEL,
        /// <summary>
        /// 388, English "Team squad".
        /// </summary>
        TEAM_SQUAD_LABEL,
        /// <summary>
        /// 389, English "Text".
        /// </summary>
        TEXT_LABEL,
        /// <summary>
        /// 390, question offering to convert a static board into an animation board.
        /// </summary>
        CONVERT_STATIC_BOARD_ANIM_TEXT,
        /// <summary>
        /// 391, English "Invalid folder, please try again".
        /// </summary>
        INVALID_FOLDER_TEXT,
        /// <summary>
        /// 392, English "Follow".
        /// </summary>
        FOLLOW_LABEL,
        /// <summary>
        /// 393, "Zoom" in English and Portuguese.
        /// </summary>
        ZOOM_LABEL,
        /// <summary>
        /// 394, English "Lines".
        /// </summary>
        LINES_LABEL,
        /// <summary>
        /// 395, English "Black &amp; White field".
        /// </summary>
        BLACK_WHITE_FIELD_LABEL,

        /// <summary>
        /// 396, English "Export".
        /// </summary>
        EXPORT_DIALOG_TITLE,
        /// <summary>
        /// 397, English "Image".
        /// </summary>
        IMAGE_LABEL,
        /// <summary>
        /// 398, English "Video".
        /// </summary>
        VIDEO_LABEL,
        /// <summary>
        /// 399, English "Document".
        /// </summary>
        DOCUMENT_LABEL,
        /// <summary>
        /// 400, English "Age".
        /// </summary>
        AGE_LABEL,
        /// <summary>
        /// 401, English "Weight".
        /// </summary>
        WEIGHT_LABEL,
        /// <summary>
        /// 402, English "Height".
        /// </summary>
        HEIGHT_LABEL,
        /// <summary>
        /// 403, English "Photo", the same text as 295.
        /// </summary>
        PHOTO_LABEL,
        /// <summary>
        /// 404, English "Advanced Mode".
        /// </summary>
        ADVANCED_MODE_LABEL,
        /// <summary>
        /// 405, English "Team".
        /// </summary>
        TEAM_LABEL,
        /// <summary>
        /// 406, English "Squad".
        /// </summary>
        SQUAD_LABEL,
        /// <summary>
        /// 407, English "Export Document".
        /// </summary>
        DOCUMENT_EXPORT_DIALOG_TITLE,
        /// <summary>
        /// 408, English "Teams successfully imported!".
        /// </summary>
        IMPORT_TEAMS_SUCCESS,
        /// <summary>
        /// 409, English "Failed to import teams".
        /// </summary>
        IMPORT_TEAM_FAILED,
        /// <summary>
        /// 410, English "Teams successfully exported!".
        /// </summary>
        EXPORT_TEAM_SUCCESS,
        /// <summary>
        /// 411, English "Failed to export teams".
        /// </summary>
        EXPORT_TEAM_FAILED,
        /// <summary>
        /// 412, English "Importing teams".
        /// </summary>
        IMPORTING,
        /// <summary>
        /// 413, English "Project".
        /// </summary>
        PROJECT_LABEL,
        /// <summary>
        /// 414, English "Share".
        /// </summary>
        SHARE_LABEL,
        /// <summary>
        /// 415, English "Share document".
        /// </summary>
        SHARE_DOCUMENT_LABEL,
        /// <summary>
        /// 416, English "Circle".
        /// </summary>
        BUTTON_CIRCLE,
        /// <summary>
        /// 417, English "Rectangle".
        /// </summary>
        BUTTON_RECTANGLE,
        /// <summary>
        /// 418, English "Bib", Portuguese "Colete", German "Leibchen", Spanish "Peto".
        /// </summary>
        BIB_LABEL,
        /// <summary>
        /// 419, a projects label that keeps a proper name untranslated in every table.
        /// </summary>
        VELROTRA_PROJECTS_LABEL,
        /// <summary>
        /// 420, English "Downloaded only".
        /// </summary>
        DOWNLOADED_ONLY_LABEL,
        /// <summary>
        /// 421, English "Search".
        /// </summary>
        SEARCH_LABEL,
        /// <summary>
        /// 422, English "Download".
        /// </summary>
        DOWNLOAD,
        /// <summary>
        /// 423, English "Last week".
        /// </summary>
        LAST_WEEK,
        /// <summary>
        /// 424, English "Last month".
        /// </summary>
        LAST_MONTH,
        /// <summary>
        /// 425, English "Any date".
        /// </summary>
        ALL_TIME,
        /// <summary>
        /// 426, English "Date".
        /// </summary>
        DATE_LABEL,
        /// <summary>
        /// 427, English "Number of boards: ", ending in a colon and a space.
        /// </summary>
        NUMBER_OF_BOARDS_LABEL,
        /// <summary>
        /// 428, English "Portrait" but "Vertical" in the Portuguese and Spanish tables and
        /// "Hochformat" in German.
        /// </summary>
        PORTRAIT_LABEL,
        /// <summary>
        /// 429, English "Players".
        /// </summary>
        PLAYERS_LABEL,
        /// <summary>
        /// 430, English "Space".
        /// </summary>
        SPACE_LABEL,
        /// <summary>
        /// 431, English "Intensity".
        /// </summary>
        INTENSITY_LABEL,
        /// <summary>
        /// 432, English "Act. Time".
        /// </summary>
        ACT_TIME_LABEL,
        /// <summary>
        /// 433, English "Rest".
        /// </summary>
        REST_LABEL,
        /// <summary>
        /// 434, English "Repetitions".
        /// </summary>
        REPETITIONS_LABEL,
        /// <summary>
        /// 435, English "Advanced".
        /// </summary>
        ADVANCED_LABEL,
        /// <summary>
        /// 436, English "Category".
        /// </summary>
        CATEGORY_LABEL,
        /// <summary>
        /// 437, English "Logo".
        /// </summary>
        LOGO_LABEL,
        /// <summary>
        /// 438, English "Favorite".
        /// </summary>
        FAVORITE_LABEL,
        /// <summary>
        /// 439, English "Team name:".
        /// </summary>
        TEAM_NAME_COLON_LABEL,

        /// <summary>
        /// 440, English "Boards selection".
        /// </summary>
        BOARD_SELECTION_LABEL,
        /// <summary>
        /// 441, question offering to make this version the default for its project files.
        /// </summary>
        DEFAULT_VERSION_MESSAGE,

        /// <summary>
        /// 442, English "Connections".
        /// </summary>
        CONNECTIONS_LABEL,
        /// <summary>
        /// 443, English "Connectors".
        /// </summary>
        CONNECTORS_LABEL,
        /// <summary>
        /// 444, English "Color".
        /// </summary>
        COLOR_LABEL,
        /// <summary>
        /// 445, English "Visible".
        /// </summary>
        VISIBLE_LABEL,
        /// <summary>
        /// 446, English "Effects".
        /// </summary>
        EFFECTS_LABEL,
        /// <summary>
        /// 447, English "Trail", Portuguese "Rastro".
        /// </summary>
        TRAIL_LABEL,
        /// <summary>
        /// 448, English "Animate goalkeeper".
        /// </summary>
        ANIMATE_GOALKEEPER_LABEL,
        /// <summary>
        /// 449, English "Add".
        /// </summary>
        ADD_LABEL,
        /// <summary>
        /// 450, English "Highlights", Portuguese "Destaques".
        /// </summary>
        HIGHLIGHTS_LABEL,
        /// <summary>
        /// 451, "Poses" in English and Portuguese.
        /// </summary>
        POSES_LABEL,
        /// <summary>
        /// 452, English "Select pose".
        /// </summary>
        SELECT_POSE_LABEL,

        /// <summary>
        /// 453, English "My account", the first of the account group that runs to the end at 480.
        /// </summary>
        MY_ACCOUNT_LABEL,
        /// <summary>
        /// 454, English "Account type".
        /// </summary>
        ACCOUNT_TYPE_LABEL,
        /// <summary>
        /// 455, English "Expiration date".
        /// </summary>
        EXPIRATION_DATE_LABEL,
        /// <summary>
        /// 456, English "Actions".
        /// </summary>
        ACTIONS_LABEL,
        /// <summary>
        /// 457, English "Subscribe".
        /// </summary>
        SUBSCRIBE_LABEL,
        /// <summary>
        /// 458, English "Renew".
        /// </summary>
        RENEW_LABEL,
        /// <summary>
        /// 459, "Upgrade" in English and both Portuguese tables.
        /// </summary>
        UPGRADE_LABEL,
        /// <summary>
        /// 460, English "Redeem promocode".
        /// </summary>
        REDEEM_PROMOCODE_LABEL,
        /// <summary>
        /// 461, English "Enter promocode".
        /// </summary>
        ENTER_PROMOCODE_LABEL,
        /// <summary>
        /// 462, English "Sign up".
        /// </summary>
        SIGN_UP_LABEL,
        /// <summary>
        /// 463, English "Please sign up to redeem".
        /// </summary>
        SIGN_TO_REDEEM_TEXT,
        /// <summary>
        /// 464, English "per year".
        /// </summary>
        PER_YEAR_LABEL,
        /// <summary>
        /// 465, English "Non-verified".
        /// </summary>
        UNVERIFIED_LICENSE_LABEL,
        /// <summary>
        /// 466, English "Pro license".
        /// </summary>
        PRO_LICENSE_LABEL,
        /// <summary>
        /// 467, English "Year license".
        /// </summary>
        YEAR_SUBSCRIPTION_LICENSE_LABEL,
        /// <summary>
        /// 468, English "Free license".
        /// </summary>
        FREE_LICENSE_LABEL,
        /// <summary>
        /// 469, warning that the subscription could not be verified and paid features will soon
        /// turn off.
        /// </summary>
        UNVERIFIED_LICENSE_TEXT,
        /// <summary>
        /// 470, description of the license covering paid features up to the last version.
        /// </summary>
        PRO_LICENSE_TEXT,
        /// <summary>
        /// 471, description of the license covering all features, updates and support.
        /// </summary>
        YEAR_LICENSE_TEXT,
        /// <summary>
        /// 472, English "Limited features, storage and sharing options.".
        /// </summary>
        FREE_LICENSE_TEXT,

        /// <summary>
        /// 473, English "Invalid promocode".
        /// </summary>
        ERROR_INVALID_PROMOCODE,
        /// <summary>
        /// 474, message that the server could not be reached.
        /// </summary>
        ERROR_CONNECT_TO_SERVER,
        /// <summary>
        /// 475, message that the store's server could not be reached.
        /// </summary>
        ERROR_CONNECT_TO_APPLE_SERVER,
        /// <summary>
        /// 476, message that a purchase could not be started.
        /// </summary>
        ERROR_INITIATE_PURCHASE,
        /// <summary>
        /// 477, message that the subscription expired and paid features will turn off.
        /// </summary>
        ERROR_EXPIRED_GRACE_DAYS_EXPIRED,
        /// <summary>
        /// 478, message that the subscription expired, asking to check connection and payment.
        /// </summary>
        ERROR_EXPIRED_ENTER_GRACE_DAYS,
        /// <summary>
        /// 479, message that the subscription could not be verified, asking to check the
        /// connection.
        /// </summary>
        ERROR_UNVERIFIED_ENTER_GRACE_DAYS,
        /// <summary>
        /// 480, the last member; LAST_TXT, 481, is one past it, and a new string goes after this
        /// member and at the end of every table so that no existing index shifts.
        /// </summary>
        ERROR_UNVERIFIED_GRACE_DAYS_EXPIRED
    }

}
